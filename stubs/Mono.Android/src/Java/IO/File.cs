// Stand-in for Java.IO.File of Mono.Android, handed on to System.IO.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child)
        {
            Path = System.IO.Path.Combine(parent.Path, child);
        }

        public string Path { get; }

        public string Name => System.IO.Path.GetFileName(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        /// <summary>
        /// Gives false for a directory, where Java also deletes an empty one.
        /// </summary>
        public bool Delete()
        {
            if (!System.IO.File.Exists(Path))
            {
                return false;
            }
            System.IO.File.Delete(Path);
            return true;
        }

        public bool RenameTo(File dest)
        {
            if (!System.IO.File.Exists(Path))
            {
                return false;
            }
            System.IO.File.Move(Path, dest.Path, true);
            return true;
        }

        /// <summary>
        /// Checks only that the path exists, not write permission.
        /// </summary>
        public bool CanWrite() => Exists();

        public bool SetReadable(bool readable, bool ownerOnly) => Exists();

        public override string ToString() => Path;
    }
}
