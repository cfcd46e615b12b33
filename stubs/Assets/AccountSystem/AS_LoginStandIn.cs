// Stand-in for the third-party "Account System" kit's sign-in screen, which is not in the
// repository. The kit signs the user in against its server and then tells the game, through
// StartScreenManager.OnSuccessfulLogin(int id). Here there is no server and no password check: a user
// name is an account in the local account store (accounts/accounts.json), a new name a new account.
// "Stay Logged In" (the ZPlayerPrefs key the start screen reads) signs the last user in again when the
// start screen opens the sign-in screen on the next start (not after a logout).
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class AS_LoginStandIn : MonoBehaviour
{
    public StartScreenManager manager;
    public InputField usernameInput;
    public InputField passwordInput;
    public Toggle stayLoggedInToggle;

    [System.Serializable]
    class AccountList { public List<string> usernames = new List<string>(); }

    /// <summary>Signs in with the typed user name and tells the start screen the account id.</summary>
    public void Login()
    {
        string name = usernameInput.text.Trim();
        if (name.Length == 0)
        {
            Debug.Log("Login: enter a user name.");
            return;
        }
        ZPlayerPrefs.SetInt("Stay Logged In", stayLoggedInToggle.isOn ? 1 : 0);
        ZPlayerPrefs.SetString("Stay Logged In User", name);
        SignIn(name);
    }

    bool opened;

    // Only when the start screen opens the sign-in screen (its first opening): after a logout it asks again.
    void OnEnable()
    {
        bool first = !opened;
        opened = true;
        if (first && !StartScreenGlobals.globals.LoggedIn && ZPlayerPrefs.GetInt("Stay Logged In", 0, true) > 0)
            SignIn(ZPlayerPrefs.GetString("Stay Logged In User"));
    }

    void SignIn(string name)
    {
        string path = Path.Combine(AS_MySQLFieldMethods.Folder(), "accounts.json");
        var list = File.Exists(path) ? JsonUtility.FromJson<AccountList>(File.ReadAllText(path)) : new AccountList();
        if (!list.usernames.Contains(name))
        {
            list.usernames.Add(name);
            File.WriteAllText(path, JsonUtility.ToJson(list));
        }
        int id = list.usernames.IndexOf(name) + 1;
        Debug.Log("Login: signed in as " + name + " (account " + id + ")");
        manager.OnSuccessfulLogin(id);
    }
}
