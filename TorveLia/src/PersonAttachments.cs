using System.Collections.Generic;

namespace TorveLia
{
    //The following are JSON objects that the jstree plugin (js tree control)
    //expects to get from the server.

    public class AttachmentJSON
    {
        /// <summary>
        /// Property names are lower case because they are serialized as-is into the JSON the tree
        /// control reads.
        /// </summary>
        public string id { get; set; }
        public string text { get; set; }
        public string mimeType { get; set; }
        public string icon { get; set; }
        public AttachmentStateJSON state { get; set; }
        public List<AttachmentJSON> children { get; set; }
        public Dictionary<string, string> li_attr { get; set; }
        public Dictionary<string, string> a_attr { get; set; }
        //IQS specific properties. 
        public string folder { get; set; } //folder name for folders, value is "1".
        public int count  { get; set; }
        public string folderId { get; set; } //parent folder's id

        /// <summary>
        /// Attribute dictionaries start empty rather than null so callers can add entries directly
        /// and they serialize as {}.
        /// </summary>
        public AttachmentJSON()
        {
            li_attr = new Dictionary<string, string>();
            a_attr = new Dictionary<string, string>();
            count = 0;
        }
    }

    public class AttachmentStateJSON
    {
        public bool opened { get; set; }
        public bool disabled { get; set; }
        public bool selected { get; set; }
    }
}
