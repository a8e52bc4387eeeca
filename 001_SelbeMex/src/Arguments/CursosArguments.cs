/*
 * CursosRequest sends only a matricula, and CursosResponse returns one CursoMenuViewResponse per
 * course, each with nested menu and topic data.
 */
using SelbeMex.Models;
using System.Collections.Generic;

namespace SelbeMex.Arguments
{
    public class CursosRequest
    {
        public string matricula { get; set; }
    }

    public class CursosResponse
    {
        public List<CursoMenuViewResponse> Cursos { get; set; }
    }

    /// <summary>
    /// The scalar fields match CursoAluno one for one, minus its Id. The two nested members, the
    /// FuncionalidadeMenu list and the TopicosPorAlunoCurso record, have no column there, so they
    /// travel only in this response.
    /// </summary>
    public class CursoMenuViewResponse
    {
        public int CodEscola { get; set; }
        public int CodAluno { get; set; }
        public int CodCampus { get; set; }
        public string Campus { get; set; }
        public int CodCurso { get; set; }
        public string Matricula { get; set; }
        public string Curso { get; set; }
        public int CodCurriculo { get; set; }
        public int CodTurno { get; set; }
        public string Turno { get; set; }
        public int CodStatus { get; set; }
        public int LoginApp { get; set; }
        public List<FuncionalidadeMenu> FuncionalidadesPorStatus { get; set; }
        public TopicosPorAlunoCurso TopicosPorAlunoCurso { get; set; }
    }
}
