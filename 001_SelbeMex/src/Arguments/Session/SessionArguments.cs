/*
 * FuncionalidadesSession holds a list of FuncionalidadeMenu entries. UserSession keeps a
 * Matricula, course, school and campus codes, and a Lembrar flag.
 */
using SelbeMex.Models;
using System.Collections.Generic;

namespace SelbeMex.Arguments.Session
{
    public class FuncionalidadesSession
    {
        public List<FuncionalidadeMenu> Funcionalidades { get; set; }

        /// <summary>
        /// Starts with an empty list, so Funcionalidades is never null on a new instance and
        /// callers can add without a check.
        /// </summary>
        public FuncionalidadesSession()
        {
            Funcionalidades = new List<FuncionalidadeMenu>();
        }
    }
    public class UserSession
    {
        public string Matricula { get; set; }
        public int CodCurso { get; set; }
        public int CodEscola { get; set; }
        public int CodCampus { get; set; }
        public bool Lembrar { get; set; }
    }
}
