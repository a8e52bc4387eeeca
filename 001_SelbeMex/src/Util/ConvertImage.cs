using System;

namespace SelbeMex.Util
{
    public static class ConvertImage
    {
        /// <summary> Guarda os bytes de uma imagem como texto Base64. </summary>
        public static string ImageToBase64(byte[] imagem)
        {
            return Convert.ToBase64String(imagem);
        }
    }
}
