/*
 * Plain record describing a device: its identifier, operating system and system version, maker,
 * model, and a numeric and a named version. One constructor sets every field, and all fields stay
 * publicly writable.
 */
using System;

namespace NucleoNovaSmartPhone
{
    public class Dispositivo
    {
        public String DeviceId;
        public SO SO;
        public String SoVersion;
        public String Fabricante;
        public String Modelo;
        public Int32 VersionCode;
        public String VersionName;


        public Dispositivo(String DeviceId, SO SO, String SoVersion, String Fabricante, String Modelo, Int32 VersionCode, String VersionName)
        {
            this.DeviceId = DeviceId;
            this.SO = SO;
            this.SoVersion = SoVersion;
            this.Fabricante = Fabricante;
            this.Modelo = Modelo;
            this.VersionCode = VersionCode;
            this.VersionName = VersionName;
        }
    }
}
