/*
 * Two chained input dialogs first ask for a user name and then for a study code. Only when both
 * are confirmed does CreateAsync ask the server for the user. The server call reports through
 * callbacks that fill local variables, and the code reads those variables right after the call. A
 * reply with a "users" array is handled as a batch and added entry by entry; any other reply goes
 * to addUser as one user. The status panel is shown while this work runs and hidden on error or
 * when a batch ends.
 */
using System;
using System.Threading.Tasks;
using LightJson;
using RALNOFEN.UI.Dialogs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creating a user online: asks for the user's name and the study code, has the server make the
/// user, and hands the server's reply to the menu's add-user callback. A batch code (the server
/// replies with a list of users) adds each user through the batch callback.
/// </summary>
public static class CreateUserMenu
{
    public static void OnlineOnlyAsync(
        RALNOFEN.MonoUtility.StatusPanel statusPanel,
        string gameName,
        Func<string, JsonObject, Task<bool>> addUser,
        Func<string, JsonObject, Task<bool>> addUserBatch,
        Action refresh,
        Action nexusLogin)
    {
        ModalDialog.ShowInputModal(ModalDialog.Mode.InputOKCancel, "Create User", "Enter the new user's name:",
            (response, userName) =>
            {
                if (response != ModalDialog.Response.Confirm) return;
                // Trimming makes a name of only spaces count as empty, so it is rejected before
                // the study code is asked for.
                userName = userName?.Trim();
                if (string.IsNullOrEmpty(userName))
                {
                    ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "User Creation Error", "A user name is required.");
                    return;
                }

                // This dialog opens only from the first dialog's confirm branch, and its callback
                // keeps the trimmed userName.
                ModalDialog.ShowInputModal(ModalDialog.Mode.InputOKCancel, "Study Code", "Enter the study code:",
                    async (codeResponse, studyCode) =>
                    {
                        if (codeResponse != ModalDialog.Response.Confirm) return;
                        // The study code is trimmed but not checked here; the server's reply
                        // decides whether it is valid.
                        await CreateAsync(statusPanel, gameName, userName, studyCode?.Trim(), addUser, addUserBatch, refresh);
                    },
                    null, InputField.ContentType.Standard);
            },
            null, InputField.ContentType.Standard);
    }

    private static async Task CreateAsync(
        RALNOFEN.MonoUtility.StatusPanel statusPanel,
        string gameName,
        string userName,
        string studyCode,
        Func<string, JsonObject, Task<bool>> addUser,
        Func<string, JsonObject, Task<bool>> addUserBatch,
        Action refresh)
    {
        statusPanel.gameObject.SetActive(true);
        statusPanel.Title = "Creating User";
        statusPanel.Status = "Contacting server...";

        JsonObject serverData = null;
        string error = null;
        // CreateUser runs its callbacks before it returns, so serverData and error are already set
        // on the next line. The error path leaves serverData null.
        RALNOFENServer.CreateUser(gameName, studyCode, userName, data => serverData = data, (code, message) => error = message);

        // Null means the error callback ran. Its message is the server's "error" text when the
        // reply had one, else the request's own error.
        if (serverData == null)
        {
            statusPanel.gameObject.SetActive(false);
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "User Creation Error", $"Failed to create user {userName}.\n\n{error}");
            return;
        }

        // The presence of a "users" key alone marks a batch reply, whatever else the reply holds.
        if (serverData.ContainsKey("users"))
        {
            // A batch: every user is made and downloaded without leaving the menu.
            int failures = 0;
            foreach (JsonValue user in serverData["users"].AsJsonArray)
            {
                JsonObject userData = user.AsJsonObject;
                // Users are added one at a time, each awaited before the next. A failure is
                // counted, its entry's "errorMessage" is logged, and the loop goes on.
                if (!await addUserBatch(userData["name"].AsString, userData))
                {
                    failures++;
                    Debug.LogError(userData["errorMessage"].AsString);
                }
            }
            statusPanel.gameObject.SetActive(false);
            // The list is refreshed even when every user failed, so any that were created still
            // show up.
            refresh?.Invoke();
            if (failures > 0)
            {
                // For example, 2 failures out of 5 show "2 users could not be created."
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OKOnly, "User Creation Error", $"{failures} users could not be created.");
            }
            return;
        }

        statusPanel.Status = "Preparing user...";
        // The whole reply goes to addUser together with the name typed in the dialog, not a name
        // taken from the reply.
        bool added = await addUser(userName, serverData);
        if (!added)
        {
            // Only a failed add refreshes the list here. On success this method neither calls
            // refresh nor hides the status panel.
            refresh?.Invoke();
        }
    }
}
