/*
 * File operations: open a byte array under a file name, check existence by name (returning a
 * string), open an existing file by path and name, delete, and get the folder path.
 */
namespace GalraVo.DependencyServices
{
    public interface IHandleFile
    {
        void Open(string fileName, byte [] stream);
        void Delete();
        string CheckExist(string fileName);
        void OpenFileExist(string pathFile, string fileName);
        string GetPathFolder();
    }
}
