// Stand-in for the third-party "Account System" kit's sign-in screen (its login GUI, AS_* types),
// which is not in the repository. The kit signs the user in against its server and then tells the
// game, which src/StartScreenManager.OnSuccessfulLogin(int id) receives. Here the accounts are the
// local account store of AS_MySQLFieldMethods: a user name seen for the first time makes a new
// account with the password given; a known one must give its password. "Stay Logged In" (the
// ZPlayerPrefs key StartScreenManager reads) remembers the sign-in on this device with a random
// token whose hash the account keeps, and signs in again when the sign-in screen next opens.
using UnityEngine;
using UnityEngine.UI;

public class AS_LoginStandIn : MonoBehaviour
{
    const string StayLoggedInKey = "Stay Logged In";
    const string RememberedUserKey = "Stay Logged In User";
    const string RememberedTokenKey = "Stay Logged In Token";

    /// <summary>Told of a successful sign-in; the start screen's manager is used when unset.</summary>
    public StartScreenManager manager;

    /// <summary>Where the user types; when unset, username and password below are used.</summary>
    public InputField usernameInput;
    public InputField passwordInput;
    public Toggle stayLoggedInToggle;

    public string username = "";
    public string password = "";
    public bool stayLoggedIn;

    bool recallPending;

    public void SetUsername(string value)
    {
        username = value ?? "";
        if (usernameInput != null)
        {
            usernameInput.text = username;
        }
    }

    public void SetPassword(string value)
    {
        password = value ?? "";
        if (passwordInput != null)
        {
            passwordInput.text = password;
        }
    }

    public void SetStayLoggedIn(bool value)
    {
        stayLoggedIn = value;
        if (stayLoggedInToggle != null)
        {
            stayLoggedInToggle.isOn = value;
        }
    }

    /// <summary>
    /// Signs in with the typed user name and password (a new name makes an account) and tells the
    /// start screen the account id. The outcome is logged either way.
    /// </summary>
    public void Login()
    {
        string name = (usernameInput != null && !string.IsNullOrEmpty(usernameInput.text) ? usernameInput.text : username ?? "").Trim();
        string pass = passwordInput != null && !string.IsNullOrEmpty(passwordInput.text) ? passwordInput.text : password ?? "";
        bool stay = stayLoggedInToggle != null ? stayLoggedInToggle.isOn : stayLoggedIn;

        if (name.Length == 0)
        {
            Debug.Log("Login: enter a user name.");
            return;
        }
        if (pass.Length == 0)
        {
            Debug.Log("Login: enter a password.");
            return;
        }

        AS_LocalAccountStore.AccountRecord account = AS_LocalAccountStore.SignIn(null, name, pass, out string message);
        Debug.Log("Login: " + message);
        if (account == null)
        {
            return;
        }

        // The password is not kept on the device, only what lets this device sign in again.
        password = "";
        if (passwordInput != null)
        {
            passwordInput.text = "";
        }

        if (stay)
        {
            ZPlayerPrefs.SetInt(StayLoggedInKey, 1);
            ZPlayerPrefs.SetString(RememberedUserKey, account.username);
            ZPlayerPrefs.SetString(RememberedTokenKey, AS_LocalAccountStore.Remember(null, account.id));
        }
        else
        {
            AS_LocalAccountStore.Forget(null, account.id);
            ZPlayerPrefs.SetInt(StayLoggedInKey, 0);
            ZPlayerPrefs.DeleteKey(RememberedUserKey);
            ZPlayerPrefs.DeleteKey(RememberedTokenKey);
        }
        ZPlayerPrefs.Save();

        Tell(account.id);
    }

    void OnEnable()
    {
        recallPending = true;
    }

    // One frame after the sign-in screen opens, a remembered sign-in on this device signs in again.
    void Update()
    {
        if (!recallPending)
        {
            return;
        }
        recallPending = false;

        if (StartScreenGlobals.globals != null && StartScreenGlobals.globals.LoggedIn)
        {
            return;
        }
        if (ZPlayerPrefs.GetInt(StayLoggedInKey, 0, true) <= 0)
        {
            return;
        }
        AS_LocalAccountStore.AccountRecord account = AS_LocalAccountStore.Recall(null, ZPlayerPrefs.GetString(RememberedUserKey), ZPlayerPrefs.GetString(RememberedTokenKey));
        if (account == null)
        {
            return;
        }
        Debug.Log("Login: signed in again as " + account.username + " (account " + account.id + ").");
        Tell(account.id);
    }

    void Tell(int accountId)
    {
        StartScreenManager target = manager;
        if (target == null && StartScreenGlobals.globals != null)
        {
            target = StartScreenGlobals.globals.manager;
        }
        if (target == null)
        {
            target = FindObjectOfType<StartScreenManager>();
        }
        if (target == null)
        {
            Debug.LogError("Login: no start screen to tell of the sign-in.");
            return;
        }
        target.OnSuccessfulLogin(accountId);
    }
}
