using LitJson;

namespace PririTo
{
    public static class JsonExtension
    {
        /// <summary>
        /// JSON numbers come back as int, long or double; these let them fill float and long
        /// fields.
        /// </summary>
        public static void RegisterImporters()
        {
            JsonMapper.RegisterImporter<double, float>(d => (float)d);
            JsonMapper.RegisterImporter<int, float>(i => i);
            JsonMapper.RegisterImporter<long, float>(l => l);
            JsonMapper.RegisterImporter<int, long>(i => i);
            JsonMapper.RegisterExporter<float>((f, w) => w.Write(f));
        }
    }
}
