// Stands in for the Android API (Mono.Android): java.io.File, a path on the phone's disk.
namespace Java.IO
{
    public class File
    {
        public File(string path) => Path = path;

        public File(string parent, string child) => Path = System.IO.Path.Combine(parent, child);

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public string Name => System.IO.Path.GetFileName(Path);

        public File ParentFile => System.IO.Path.GetDirectoryName(AbsolutePath) is string p ? new File(p) : null;

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);

        public bool Mkdirs()
        {
            if (Exists()) return false;
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() => Path;
    }
}
