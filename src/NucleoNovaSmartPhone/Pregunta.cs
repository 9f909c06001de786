/*
 * Models one test question: its text, an optional photo, its answers, its help entries and the
 * owning Test, to which the constructor adds it. Answer positions are one-based, with 0 meaning
 * none. Correcta, Respondio, Estado, ColorPregunta and Bloquedo all compare these positions under
 * the test's ModoTest.
 */
using System;
using System.Collections.Generic;

namespace NucleoNovaSmartPhone
{
    public class Pregunta
    {
        public Guid Id;
        public String TextoPregunta;

        /// <summary>
        /// Builds the photo address from BaseWS.Server and the photo Guid, or returns an empty
        /// string when Foto is Guid.Empty.
        /// </summary>
        public String UrlImagen
        {
            get
            {
                if (Foto != Guid.Empty)
                    return BaseWS.Server + "/Foto.aspx?Id=" + Foto.ToString();
                else
                    return "";
            }
        }

        /// <summary>
        /// Same address as UrlImagen with Size=H appended, and likewise empty when there is no
        /// photo.
        /// </summary>
        public String UrlImagenZoom
        {
            get
            {
                if (Foto != Guid.Empty)
                    return BaseWS.Server + "/Foto.aspx?Id=" + Foto.ToString() + "&Size=H";
                else
                    return "";
            }
        }
    

        public Guid Foto;
        public byte[] FotoData;

        public List<Respuesta> Respuestas = new List<Respuesta>();
        public List<Ayuda> Ayudas = new List<Ayuda>();
        public List<Object> Botones = new List<Object>();
        public Test Test;

        /// <summary>
        /// Adding the question to Test.Preguntas here makes every constructed question part of its
        /// test's list; Test must not be null.
        /// </summary>
        public Pregunta(Test Test)
        {
            this.Test = Test;
            Test.Preguntas.Add(this);
        }

        /// <summary>
        /// Returns the one-based position of the first answer marked correct, or 0 when none is.
        /// For example, it gives 3 when only the third answer is correct.
        /// </summary>
        public Int32 Correcta
        {
            get
            {
                for (Int32 i = 0; i < Respuestas.Count; i++)
                    if (Respuestas[i].Correcta) return i + 1;
                return 0;
            }
        }

        public Int32 Respondio
        {
            get
            {
                for (Int32 i = 0; i < Respuestas.Count; i++)
                    if (Respuestas[i].Respondida) return i + 1;
                return 0;
            }
            // Clears every answer's flag, then marks position value. The value must be between 1
            // and Respuestas.Count; 0 clears all flags and then throws.
            set
            {
                for (Int32 i = 0; i < Respuestas.Count; i++) Respuestas[i].Respondida = false;
                Respuestas[value - 1].Respondida = true;
            }
        }
        public Boolean TieneAyuda { get { return (Ayudas.Count > 0 && Test.ModoTest != ModoTest.Examen); } }
        /// <summary>
        /// When there is no correct answer and no response, both sides are 0, so an unanswered
        /// question with no correct answer counts as hit.
        /// </summary>
        public Boolean Acertada { get { return Respondio == Correcta; } }
        public Boolean Contestada { get { return Respondio > 0; } }

        /// <summary>
        /// Example outside Examen mode with Correcta 2: a response of 3 gives Errada for button 3
        /// and Correcta for button 2. Before any response, button 2 shows Correcta only in Repaso
        /// mode. In Examen mode only the chosen button is marked, as Respondido.
        /// </summary>
        public EstadoBoton Estado(Int32 NumeroBoton)
        {
            EstadoBoton Estado = EstadoBoton.Nada;
            if (Test.ModoTest == ModoTest.Examen)
            {
                if (NumeroBoton == Respondio)
                    Estado = EstadoBoton.Respondido;
            }
            else
            {
                if (NumeroBoton == Respondio)
                {
                    if (Respondio == Correcta)
                        Estado = EstadoBoton.Acertada;
                    else
                        Estado = EstadoBoton.Errada;
                }
                else
                {
                    if (NumeroBoton == Correcta)
                    {
                        if (Test.ModoTest == ModoTest.Repaso || Respondio > 0) Estado = EstadoBoton.Correcta;
                    }
                }
            }
            return Estado;
        }

        public String ColorPregunta
        {
            get
            {
                // Default colour for an unanswered question. An answered one gets one colour in
                // Examen mode; otherwise it gets one colour for a hit and another for a miss.
                String Color = "#B4242424";
                if (Respondio > 0)
                {
                    if (Test.ModoTest == ModoTest.Examen)
                        Color = "#B40404D4";
                    else
                        if (Respondio == Correcta) Color = "#B404D404";
                        else Color = "#B4D40404";
                }
                return Color;
            }
        }
        /// <summary>
        /// Locked once answered outside Examen mode, and always locked in Repaso mode, even before
        /// an answer.
        /// </summary>
        public Boolean Bloquedo { get { return (Respondio != 0 && Test.ModoTest != ModoTest.Examen) || Test.ModoTest == ModoTest.Repaso; } }
    }
}
