namespace Fentetia.Pcee.Dtpc.ImportExport
{
    /// <summary>
    /// The name of the file last imported into a group.
    /// </summary>
    public class ImportedFileName
    {
        public ImportedFileName(string fileName)
        {
            this.FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
