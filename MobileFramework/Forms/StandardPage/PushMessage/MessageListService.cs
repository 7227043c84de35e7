/*
 * Pairs the MessageListPage type with a fixed module name by handing both to the AppModuleBase
 * constructor, adding no behavior of its own.
 */
using MobileFramework.Engine.Module;
using MobileFramework.Forms.StandardPage.PushMessage;

namespace MobileFramework.Forms.StandardPage.PushMessage
{
    public class MessageListService : AppModuleBase
    {
        #region public static members
        /// <summary>
        /// The name given to the base constructor with the page type.
        /// </summary>
        public static readonly string NAME = "sys-messages";
        #endregion

        #region constructors
        public MessageListService() : base(typeof(MessageListPage), NAME)
        {
        }
        #endregion
    }
}
