/*
 * Turns a menu tree in JSON into a MobileMenuNode tree and collects permissions from every node's
 * ItemUrl, hidden nodes included. Permission checks ignore case. Root and the private permission
 * list can be saved to JSON and read back.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.Authentication {
    /// <summary>
    /// DTO class for menu
    /// </summary>
    public class MobileMenuRoot {
        /// <summary>
        /// Main menu
        /// </summary>
        public List<MobileMenuNode> Root { get; set; }

        /// <summary>
        /// Filled from every parsed node, hidden ones included. It can hold null when a node has no
        /// ItemUrl.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        private readonly List<string> permissions;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MobileMenuRoot() {
            permissions = new List<string>();
        }

        internal MobileMenuRoot(string rs3menu) : this() {
            List<DTO.LoginDTO.RS3MenuNode> rs3MenuNodes = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DTO.LoginDTO.RS3MenuNode>>(rs3menu);
            // Only the children of the first top-level node become Root. An empty array makes
            // First throw.
            Root = _parseRS3Node(rs3MenuNodes.First().Childs);
        }

        private List<MobileMenuNode> _parseRS3Node(List<DTO.LoginDTO.RS3MenuNode> nodeList, int level = 0) {
            Logger.Instance.Debug($"Parsing menu level {level}");
            List<MobileMenuNode> list = new List<MobileMenuNode>();
            // A null list gives an empty result.
            if (nodeList != null) foreach (DTO.LoginDTO.RS3MenuNode node in nodeList) {
                    // Recorded before the visibility check, so hidden items still count as
                    // permitted.
                    if (!permissions.Contains(node.ItemUrl)) {
                        permissions.Add(node.ItemUrl);
                    }
                    // A hidden node is dropped together with its subtree unless its Code is "0".
                    // For example, Code "5" that is not visible is skipped, while Code "0" is
                    // kept.
                    if (node.Code != "0" && !node.Visible) continue;
                    MobileMenuNode mobileMenuNode = new MobileMenuNode() {
                        Code = node.Code,
                        ParentCode = (level == 0) ? "ROOT" : node.Parentcode,
                        ResourceName = node.IconName,
                        Options = node.Tag,
                        Level = level,
                        AppModuleName = node.ItemUrl,
                        Label = node.Description
                    };
                    list.Add(mobileMenuNode);
                    if (node.Childs == null || node.Childs.Count <= 0) continue;
                    // A node with children becomes a folder. Its own ItemUrl has already gone into
                    // permissions.
                    mobileMenuNode.AppModuleName = "app-folder";
                    mobileMenuNode.Childs = _parseRS3Node(node.Childs, level + 1);
                }
            return list;
        }

        public bool IsPermitted(string permission) {
            // For example, "Orders" matches a stored "orders".
            return this.permissions.Contains(permission, System.StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// The private permission list is written with Root, so a restored menu answers
        /// IsPermitted as the parsed one did.
        /// </summary>
        internal static MobileMenuRoot DeserializeObject(string savedMenu) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MobileMenuRoot>(savedMenu);
        }

        public string SerializedObject() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }

    [Preserve(AllMembers=true)]
    public class MobileMenuNode {
        public string Code { get; set; }
        public string ParentCode { get; set; }
        public string AppModuleName { get; set; }
        public string ResourceName { get; set; }
        public string Label { get; set; }
        public List<MobileMenuNode> Childs { get; set; }
        public string Options { get; set; }
        public int Level { get; set; }
    }
}
