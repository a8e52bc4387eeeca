/*
 * Checks that TratarNome keeps only the first and last words of a name and returns an empty string
 * for null.
 */
using SelbeMex.Util;
using Xunit;

namespace SelbeMex.Tests
{
    public class ToolboxTests
    {
        [Fact]
        public void TratarNome_mantem_primeiro_e_ultimo_nome()
        {
            var toolbox = new Toolbox();

            Assert.Equal("Ana Souza", toolbox.TratarNome("Ana Maria Souza"));
            Assert.Equal(string.Empty, toolbox.TratarNome(null));
        }
    }
}
