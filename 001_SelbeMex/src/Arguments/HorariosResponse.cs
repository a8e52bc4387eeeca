/*
 * Wraps a list of Horario records as a single response body.
 */
using SelbeMex.Models;
using System.Collections.Generic;

namespace SelbeMex.Arguments
{
    public class HorariosResponse
    {
        public List<Horario> Horarios { get; set; }
    }
}
