/*
 * GetData reads the whole file and maps its JSON onto T. SetData creates the target folder, writes
 * the object with indentation and replaces any existing file.
 */
using System.IO;
using LitJson;

namespace PririTo
{
    /// <summary>
    /// Save files are indented JSON, one object to a file.
    /// </summary>
    public static class IOHelper
    {
        public static T GetData<T>(string path)
        {
            return JsonMapper.ToObject<T>(File.ReadAllText(path));
        }

        public static void SetData<T>(string path, T data)
        {
            // Without this, WriteAllText would throw when the folder does not exist yet.
            PathUtils.CheckPath(path);
            var writer = new JsonWriter { PrettyPrint = true };
            JsonMapper.ToJson(data, writer);
            File.WriteAllText(path, writer.ToString());
        }

        public static bool IsFileExists(string path)
        {
            return File.Exists(path);
        }
    }
}
