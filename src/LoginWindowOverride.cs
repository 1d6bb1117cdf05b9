/*
 * Adds three login paths to LoginWindow. DoLogin saves the config and then calls Login. FakeLogin
 * skips Login, retitles the window with the account ID and swaps the open-window flags. TrueLogin
 * fills the form fields first.
 */
using M4Editor;

public class LoginWindowOverride : LoginWindow
{
    public void DoLogin()
    {
        SaveLoginConfig();
        Login();
    }
    public void FakeLogin()
    {
        LoadLoginConfig();
        SaveLoginConfig();
        ModifyWindowTitle.ReplaceName("M4Editor - " + Account.AccountID);
        LoginWindow.IsOpened = false;
        SelectInteractionWindow.IsOpened = true;
    }
    public void TrueLogin()
    {
        LoadLoginConfig();
        accountID.text = "admin";
        password.text = "PASSWORD_PLACEHOLDER";
        SaveLoginConfig();
        Login();
    }
}
