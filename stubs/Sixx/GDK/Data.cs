// A small working replacement of the Sixx framework, which can't be had: only what SpaceSomething calls.
namespace Sixx.Framework.GDK.Data
{
    /// <summary>
    /// Files and folders the game keeps; paths are relative to the device's root.
    /// </summary>
    public interface IStorageDevice
    {
        bool FileExists(string folder, string file);

        Stream OpenFile(string path, FileMode mode, FileAccess access);

        void CreateFolder(string folder);

        void DeleteFilesInFolder(string folder, bool includeSubfolders);

        /// <summary>
        /// The paths of the files in the folder, in the form OpenFile takes; none when the folder
        /// does not exist.
        /// </summary>
        IList<string> GetFilesInFolder(string folder);

        void WatchDirectoryForChanges(string folder, Action<string> changed);

        void StopWatchingDirectory(string folder);
    }

    /// <summary>
    /// A storage device over a folder on disk.
    /// </summary>
    public class FolderStorageDevice : IStorageDevice
    {
        private readonly Dictionary<string, FileSystemWatcher> watchers = new();

        public FolderStorageDevice(string rootPath)
        {
            RootPath = rootPath;
            Directory.CreateDirectory(rootPath);
        }

        public string RootPath { get; }

        private string FullPath(string path) => Path.Combine(RootPath, path);

        public bool FileExists(string folder, string file) => File.Exists(FullPath(Path.Combine(folder, file)));

        public Stream OpenFile(string path, FileMode mode, FileAccess access) => File.Open(FullPath(path), mode, access);

        public void CreateFolder(string folder) => Directory.CreateDirectory(FullPath(folder));

        public void DeleteFilesInFolder(string folder, bool includeSubfolders)
        {
            if (Directory.Exists(FullPath(folder)))
            {
                var option = includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                foreach (var file in Directory.GetFiles(FullPath(folder), "*", option))
                {
                    File.Delete(file);
                }
            }
        }

        public IList<string> GetFilesInFolder(string folder)
        {
            if (!Directory.Exists(FullPath(folder)))
            {
                return new List<string>();
            }

            return Directory.GetFiles(FullPath(folder)).Order().Select(file => Path.GetRelativePath(RootPath, file)).ToList();
        }

        public void WatchDirectoryForChanges(string folder, Action<string> changed)
        {
            StopWatchingDirectory(folder);
            var watcher = new FileSystemWatcher(FullPath(folder));
            FileSystemEventHandler handler = (sender, e) => changed(Path.GetRelativePath(RootPath, e.FullPath));
            watcher.Changed += handler;
            watcher.Created += handler;
            watcher.Deleted += handler;
            watcher.Renamed += (sender, e) => handler(sender, e);
            lock (watchers)
            {
                watchers[folder] = watcher;
            }

            watcher.EnableRaisingEvents = true;
        }

        public void StopWatchingDirectory(string folder)
        {
            lock (watchers)
            {
                if (watchers.Remove(folder, out var watcher))
                {
                    watcher.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// What a game keeps in a save slot.
    /// </summary>
    public class GameSaveData
    {
        public int Slot { get; set; }

        /// <summary>
        /// True only for the data of a slot that holds nothing.
        /// </summary>
        public bool IsEmpty { get; set; }

        public void ChangeSlot(int slot)
        {
            Slot = slot;
        }
    }
}
