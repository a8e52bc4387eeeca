// Stand-in for the phone: a console program that starts the app as Android would and prints the
// screen after every command. Commands are read from standard input (see README).
using System;

namespace Dispositivo
{
    public static class Program
    {
        public static int Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var tela = Aparelho.Ligar();
            Console.WriteLine();
            Console.WriteLine(tela);
            string linha;
            while ((linha = Console.ReadLine()) != null)
            {
                linha = linha.Trim();
                if (linha.Length == 0 || linha.StartsWith("#"))
                    continue;
                if (linha == "quit")
                    break;
                Console.WriteLine("> " + linha);
                tela = Aparelho.Comando(linha);
                Console.WriteLine();
                Console.WriteLine(tela);
            }
            return 0;
        }
    }
}
