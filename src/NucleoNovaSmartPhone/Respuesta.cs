/*
 * Holds one answer option of a question: its id, its text, whether it is the correct option and
 * whether the student chose it, set through setters or the four-value constructor.
 */
namespace NucleoNovaSmartPhone
{
    public class Respuesta
    {

        public System.Guid Id { get; set; }
        public string Texto { get; set; }
        public bool Correcta { get; set; }
        public bool Respondida { get; set; }

        public Respuesta()
        {
        }

        public Respuesta(System.Guid Id,string Texto,bool Correcta,bool Respondida) 
        {
            this.Id = Id;
            this.Texto = Texto;
            this.Correcta = Correcta;
            this.Respondida = Respondida;

        }

    }


}
