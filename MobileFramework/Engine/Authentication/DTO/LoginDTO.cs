/*
 * Shapes received at login. LoginOutputDTO carries the token fields. RS3MenuNode is the node type
 * into which MobileMenuRoot parses a menu JSON string.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.Authentication.DTO {
    [Preserve(AllMembers=true)]
    public class LoginDTO {
        // Output

        [Preserve(AllMembers = true)]
        public class LoginOutputDTO {
            public String Access_Token { get; set; }
            public String Token_Type { get; set; }
            public int Expire_In { get; set; }

            /// <summary>
            /// Menus and Settings arrive as plain strings, not as nested objects.
            /// </summary>
            public String Menus { get; set; }

            public String Settings { get; set; }

        }

        [Preserve(AllMembers = true)]
        public class RS3MenuNode {
            String _code;
            String _title;
            int _itemOrder;
            bool _visible;
            String _parentcode;
            String _itemUrl;
            String _iconName;
            String _description;
            List<RS3MenuNode> _childs;
            String _tag;

            public String Code { get => _code; set => _code = value; }
            public String Title { get => _title; set => _title = value; }
            public int ItemOrder { get => _itemOrder; set => _itemOrder = value; }
            public bool Visible { get => _visible; set => _visible = value; }
            /// <summary>
            /// A write-only property that sets the same field as Visible, so JSON using either
            /// spelling fills the visibility flag.
            /// </summary>
            public bool Visibile { set => _visible = value; }
            public String Parentcode { get => _parentcode; set => _parentcode = value; }
            public String ItemUrl { get => _itemUrl; set => _itemUrl = value; }
            public String IconName { get => _iconName; set => _iconName = value; }
            public String Description { get => _description; set => _description = value; }
            /// <summary>
            /// Nested nodes; null or empty for a leaf.
            /// </summary>
            public List<RS3MenuNode> Childs { get => _childs; set => _childs = value; }
            public String Tag { get => _tag; set => _tag = value; }
        }
    }
}
