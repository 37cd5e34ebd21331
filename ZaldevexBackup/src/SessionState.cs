/// <summary>
/// Holds a user name, password, selected section and a remember-credentials flag in private fields,
/// each read and written through its own getter and setter pair. Setters store values unchecked, so
/// the strings stay null and the flag false until set.
/// </summary>
public sealed class SessionState
{
    private string userName;
    private string password;
    private string selectedSection;
    private bool rememberCredentials;

    public string GetUserName()
    {
        return userName;
    }

    public void SetUserName(string value)
    {
        userName = value;
    }

    public string GetPassword()
    {
        return password;
    }

    public void SetPassword(string value)
    {
        password = value;
    }

    public string GetSelectedSection()
    {
        return selectedSection;
    }

    public void SetSelectedSection(string value)
    {
        selectedSection = value;
    }

    public bool GetRememberCredentials()
    {
        return rememberCredentials;
    }

    public void SetRememberCredentials(bool value)
    {
        rememberCredentials = value;
    }
}
