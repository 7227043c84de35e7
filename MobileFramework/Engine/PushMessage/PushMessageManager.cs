using MobileFramework.Config;
using MobileFramework.Database.Managers;
using MobileFramework.Database.Structure.v1;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.PushMessage.TypeEnum;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Localization;
using MobileFramework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static MobileFramework.Engine.PushMessage.DTO.GeMessagesDTO;
using static MobileFramework.Engine.PushMessage.NotificationUpdateRegistrationDTO;
using static MobileFramework.Engine.PushMessage.UpdateMessagesDTO;

namespace MobileFramework.Engine.PushMessage
{
    /// <summary>
    /// Keeps the local Message table in step with the server's messages of the signed-in user and
    /// counts the unread ones for the badge.
    /// </summary>
    public class PushMessageManager
    {
        private readonly AppEngine appEngine;

        /// <summary>
        /// Valid (not deleted, not expired) unread messages in the local table.
        /// </summary>
        public int BadgeCount { get; private set; }

        public PushMessageManager(AppEngine appEngine)
        {
            this.appEngine = appEngine;
        }

        private MessageTableManager Messages => appEngine.CoreTables.Messages;

        /// <summary>
        /// Counts the stored unread messages; a stored push id is registered with the server once
        /// the device trace has reached it.
        /// </summary>
        public void Initilize()
        {
            CountUnreadAsync().Wait();

            var pushId = appEngine.CoreTables.AppDictionary.FindAsync(AppDictionaryKey.PUSH_ID).Result?.Value;
            if (!String.IsNullOrWhiteSpace(pushId))
                appEngine.AnalyticsManager.CheckAndSyncAfterTraceUserInformation(() => UpdateRegistration(pushId));
        }

        private void UpdateRegistration(string pushId)
        {
            var data = new NotificationUpdateRegistrationInputDTO();
            data.RegistrationsInfo.Add(new PushRegistrationInfoDTO { Type = AppEngine.PlatformSwitch(ChannelType.APNS, ChannelType.GCM), Code = pushId });
            appEngine.HttpRequest<EmptyOutputDTO>(GlobalServices.Instance.Url.NotificationUpdateRegistration).DoPostAsync(data, result =>
            {
                if (!result.IsValid)
                    Logger.Instance.Warn("Push registration not updated: " + result.Message);
            });
        }

        /// <summary>
        /// Loads the user's messages from the server into the local table, then runs followUp
        /// (also after an error).
        /// </summary>
        public Task GetMessagesFromServerAsync(bool showLoading = false, bool showError = false, Action followUp = null)
        {
            var request = appEngine.HttpRequest<GetMessagesOutputDTO>(GlobalServices.Instance.Url.NotificationGetMessages);
            Task task = request.DoPostAsync(result =>
            {
                if (result.IsValid && result.ResponseData != null)
                {
                    StoreMessagesAsync(result.ResponseData.Data).Wait();
                }
                else
                {
                    Logger.Instance.Error("Error loading messages: " + result.Message);
                    if (showError)
                        DialogHelper.Instance.Alert(I18n.Translate("TITLE_MESSAGGI"), result.Message);
                }
                followUp?.Invoke();
            });
            if (showLoading)
                DialogHelper.Instance.StartTaskWithLoadingDialog(task);
            return task;
        }

        /// <summary>
        /// New messages are added, known ones refreshed (local read and deleted marks kept), and
        /// those the server no longer lists removed.
        /// </summary>
        private async Task StoreMessagesAsync(List<MessageDTO> messages)
        {
            var local = await Messages.ToListAsync().ConfigureAwait(false);
            foreach (var message in messages)
            {
                var entity = local.FirstOrDefault(m => m.Uuid == message.Uuid);
                if (entity == null)
                {
                    await Messages.InsertOrReplaceAsync(new MessageEntity(message)).ConfigureAwait(false);
                }
                else
                {
                    entity.UpdateData(message);
                    await Messages.UpdateAsync(entity).ConfigureAwait(false);
                }
            }
            foreach (var entity in local.Where(m => !messages.Any(x => x.Uuid == m.Uuid)))
                await Messages.DeleteAsync(entity).ConfigureAwait(false);

            await CountUnreadAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Marks the message read at once, locally, then tells the server.
        /// </summary>
        public async Task RegisterAsRead(MessageEntity message)
        {
            message.Read = DateTimeUTC.Now.Value;
            await Messages.UpdateAsync(message).ConfigureAwait(false);
            await CountUnreadAsync().ConfigureAwait(false);

            var data = new UpdateMessagesInputDTO { MessageUUID = message.Uuid };
            await appEngine.HttpRequest<EmptyOutputDTO>(GlobalServices.Instance.Url.NotificationUpdateMessageStatusToRead).DoPostAsync(data, result =>
            {
                if (!result.IsValid)
                    Logger.Instance.Warn("Message read status not sent: " + result.Message);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Not deleted and not expired, newest first.
        /// </summary>
        public async Task<List<MessageEntity>> GetValidLocalMessagesAsync()
        {
            var now = DateTimeUTC.Now.Value;
            var messages = await Messages.ToListAsync().ConfigureAwait(false);
            return messages.Where(m => !m.StatusDeleted && m.Expire > now).OrderByDescending(m => m.Delivery).ToList();
        }

        /// <summary>
        /// Deletes on this device only: the row stays marked deleted, so a later load does not bring
        /// the message back.
        /// </summary>
        public async Task LocalMessageMarkDeletedAsync(string uuid)
        {
            var message = await Messages.FindAsync(uuid).ConfigureAwait(false);
            if (message != null)
                await Messages.MarkDeleteAsync(message).ConfigureAwait(false);
            await CountUnreadAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Empties the local messages when the user changes or logs out.
        /// </summary>
        public Task FlushMessagesAndResetAsync()
        {
            return Task.Run(() =>
            {
                Messages.Truncate();
                BadgeCount = 0;
            });
        }

        private async Task CountUnreadAsync()
        {
            BadgeCount = (await GetValidLocalMessagesAsync().ConfigureAwait(false)).Count(m => !m.StatusRead);
        }
    }
}
