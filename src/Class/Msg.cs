/*
 * Holds one prompt text per message the form shows, such as the out-of-range frequency warning;
 * choosing a language replaces them with that language's texts.
 */
namespace wfintegrationFramework.Class
{
    /// <summary>
    /// 提示信息，由language.xml的msg节点读出
    /// </summary>
    public class Msg
    {
        public string Open { get; set; }
        public string Outfreq { get; set; }
        public string Savefiled { get; set; }
        public string Readcomplete { get; set; }
        public string Writecomplete { get; set; }
        public string Savetitle { get; set; }
        public string Savesuccess { get; set; }
        public string Connecttimeout { get; set; }
        public string Openfailed { get; set; }
        public string CheckCom { get; set; }
        public string ComOpenFail { get; set; }
        public string ModelError { get; set; }
    }
}
