/*
 * Wraps a list of DisciplinaMatriculada records as one response body.
 */
using SelbeMex.Models;
using System.Collections.Generic;

namespace SelbeMex.Arguments
{
    public class DisciplinasResponse
    {
        public List<DisciplinaMatriculada> Disciplinas { get; set; }
    }
}
