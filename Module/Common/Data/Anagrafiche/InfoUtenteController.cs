/*
 * Loads the signed-in user's profile from the Anagrafiche.RecuperaInfoUtente endpoint and copies
 * it into the engine's shared user info. The loader posts with no body and waits on the returned
 * task. On a valid reply it rebuilds the custom dictionary and sets Email, FullName and Phone.
 * Customer, agent and office data are applied in that order, so when a reply carries more than
 * one, the later block writes the mode flags and FullName last. Completion or error is reported to
 * the action chain controller passed in.
 */
using MobileFramework.DataController;
using MobileFramework.Engine;
using MobileFramework.Engine.Utility;
using MobileFramework.Engine.Authentication;
using MobileFramework.Http;
using System;
using MobileFramework.Config;

namespace Module.Common.Data.Anagrafiche
{
    public class InfoUtenteController : CustomUserInfoDataControllerBase
    {
        /// <summary>
        /// The incoming userInfo value is not used: the callback reassigns it to
        /// AppEngine.Instance.AuthService.UserInfo, so the engine's shared object is the one
        /// filled.
        /// </summary>
        protected override Action<ActionChainController, UserInfoStandard> LoaderActionSync
        {
            get
            {
                return (controller, userInfo) =>
                {
                    // Wait() keeps the action from returning before the posted request's task has
                    // finished.
                    AppEngine.Instance.HttpRequest<RecuperaInfoUtenteJsonResponse>
                        (StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaInfoUtente"))
                        .DoPostAsync((result) =>
                        {
                            if (result.IsValid)
                            {

                                var payload = result.ResponseData;
                                userInfo = AppEngine.Instance.AuthService.UserInfo;
                                // Cleared only on a valid reply, so a failed request leaves the
                                // existing entries untouched.
                                userInfo.CustomDictionaryClear();

                                //Codice cliente
                                if (!string.IsNullOrWhiteSpace(payload.CodiceCliente))
                                {
                                    // A non-blank customer code first sets CustomerMode true and
                                    // the other two modes false; the agent and office blocks below
                                    // may override these with Update.
                                    userInfo.Add(CustomUserInfo.CustomerCode.ToString(), payload.CodiceCliente);
                                    userInfo.Add(CustomUserInfo.CustomerMode.ToString(), true);
                                    userInfo.Add(CustomUserInfo.AgentMode.ToString(), false);
                                    userInfo.Add(CustomUserInfo.OfficeMode.ToString(), false);
                                }
                                //conndessione alla mail del cliente
                                if (!string.IsNullOrWhiteSpace(payload.MailCliente))
                                {
                                    // MailAgente, when non-blank, replaces this value further
                                    // down.
                                    userInfo.Email = payload.MailCliente;
                                }
                                //ragione sociale del cliente
                                if (!string.IsNullOrWhiteSpace(payload.RagioneSocialeCliente))
                                {
                                    userInfo.Add(CustomUserInfo.CustomerFullName.ToString(), payload.RagioneSocialeCliente);
                                    // Later replaced by RagioneSocialeAgente or NomeUtente when
                                    // those are non-blank; for example, a customer plus an office
                                    // user ends with FullName equal to NomeUtente.
                                    userInfo.FullName = payload.RagioneSocialeCliente;
                                }
                                //connessione al cliente
                                if (!string.IsNullOrWhiteSpace(payload.NumeroTelefono))
                                {
                                    userInfo.Phone = payload.NumeroTelefono;
                                }

                                //se non esiste nel payload il codice cliente ci sta l'agente
                                //Codice agente ragionesociale agente mail
                                if (!string.IsNullOrWhiteSpace(payload.CodiceAgente))
                                {
                                    // Update is used for the mode keys because the customer block
                                    // may already have added them. Example: CodiceCliente and
                                    // CodiceAgente both set ends with AgentMode true and
                                    // CustomerMode false.
                                    userInfo.Add(CustomUserInfo.AgentCode.ToString(), payload.CodiceAgente);
                                    userInfo.Update(CustomUserInfo.CustomerMode.ToString(), false);
                                    userInfo.Update(CustomUserInfo.AgentMode.ToString(), true);
                                    userInfo.Update(CustomUserInfo.OfficeMode.ToString(), false);
                                }
                                if (!string.IsNullOrWhiteSpace(payload.MailAgente))
                                {
                                    userInfo.Add(CustomUserInfo.AgentMail.ToString(), payload.MailAgente);
                                    // Takes precedence over MailCliente.
                                    userInfo.Email = payload.MailAgente;
                                }
                                if (!string.IsNullOrWhiteSpace(payload.RagioneSocialeAgente))
                                {
                                    userInfo.Add(CustomUserInfo.AgentFullName.ToString(), payload.RagioneSocialeAgente);
                                    userInfo.FullName = payload.RagioneSocialeAgente;
                                }

                                //Connessione utente
                                if (!string.IsNullOrWhiteSpace(payload.NomeUtente))
                                {
                                    // Runs last, so a non-blank NomeUtente leaves OfficeMode as
                                    // the only true mode and makes NomeUtente the FullName.
                                    userInfo.Add(CustomUserInfo.OfficeFullName.ToString(), payload.NomeUtente);
                                    userInfo.Update(CustomUserInfo.CustomerMode.ToString(), false);
                                    userInfo.Update(CustomUserInfo.AgentMode.ToString(), false);
                                    userInfo.Update(CustomUserInfo.OfficeMode.ToString(), true);
                                    userInfo.FullName = payload.NomeUtente;
                                }
                                //autorizzazioni
                                userInfo.Add(CustomUserInfo.Privacy1.ToString(), payload.Privacy1);
                                // Like Privacy1 above, these entries are added on every valid
                                // reply, with no blank check.
                                userInfo.Add(CustomUserInfo.Privacy2.ToString(), payload.Privacy2);
                                userInfo.Add(CustomUserInfo.Privacy3.ToString(), payload.Privacy3);
                                
                                // The chain is signalled only after every entry has been written.
                                controller.ActionCompleted();
                            }
                            else
                            {
                                // The server message is passed on, and user info is left as it
                                // was.
                                controller.ActionCompletedWithError(result.Message, null);
                            }
                        }).Wait();
                    ;
                };
            }
        }

        /// <summary>
        /// Does nothing with the response; the standard fields Email, FullName and Phone are set
        /// inside the loader instead.
        /// </summary>
        public override void UpdateStandardUserInfo(UserInfoStandard userInfo, object response)
        {
        }
    }
}
