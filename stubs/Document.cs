// Stand-in for the product's document assembly (namespace UBIK.Document); not the product's code.
namespace UBIK.Document
{
    public class DocumentClass : Kernel.BaseClass
    {
        public bool IsLocalDoc { get; set; }

        public string LocalFullPath { get; set; }

        public string FullPath { get; set; }
    }

    public enum ReportType
    {
        CARRXL,
        JaspER,
        gOSPL
    }

    public class ReportDocument : DocumentClass
    {
        public ReportType ReportType { get; set; }
    }
}
