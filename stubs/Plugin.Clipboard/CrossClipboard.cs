// Stand-in for Plugin.Clipboard (Xam.Plugins.Clipboard): a clipboard held in memory.
using System.Threading.Tasks;
using Plugin.Clipboard.Abstractions;

namespace Plugin.Clipboard.Abstractions
{
    public interface IClipboard
    {
        void SetText(string text);

        Task<string> GetTextAsync();
    }
}

namespace Plugin.Clipboard
{
    public static class CrossClipboard
    {
        public static IClipboard Current { get; } = new ClipboardImplementation();
    }

    class ClipboardImplementation : IClipboard
    {
        /// <summary>
        /// Text stays in this process only; the device clipboard is never read or written.
        /// </summary>
        string texto = string.Empty;

        public void SetText(string text) => texto = text;

        public Task<string> GetTextAsync() => Task.FromResult(texto);
    }
}
