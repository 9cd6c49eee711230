/// <summary>
/// Build settings of one region: bundle, versions, addresses, social app and signing. Each region
/// class in ProjectDataManager gives its own values.
/// </summary>
public abstract class ProjectDataBase
{
    public abstract string Bundle_ID { get; }
    public abstract string FacebookId { get; }
    public abstract string FacebookName { get; }
    public abstract string FacebookLoginUrl { get; }
    public abstract string GAME_LOADPATH { get; }
    public abstract string Project_Email { get; }
    public abstract string Project_HTTP_Address { get; }
    public abstract string Project_FTP_Address { get; }
    public abstract string Project_Name { get; }
    public abstract string Product_Name { get; }
    public abstract string Bundle_Version_Name { get; }
    public abstract int Bundle_Version_Code { get; }
    public abstract string Area { get; }
    public abstract string Development_Team { get; }

    /// <summary>
    /// The sales channel's name; only CN has channels.
    /// </summary>
    public virtual string CHANNEL_NAME { get { return string.Empty; } }

    /// <summary>
    /// Android signing keystore and alias; only CN names them.
    /// </summary>
    public virtual string KEY_STORE_NAME { get { return string.Empty; } }
    public virtual string KEY_STORE_PASS { get { return string.Empty; } }
    public virtual string KEY_ALIAS_NAME { get { return string.Empty; } }
    public virtual string KEY_ALIAS_PASS { get { return string.Empty; } }

    /// <summary>
    /// The platform number design data compare with: 1 for Android, 2 for iOS, 0 for any other
    /// target.
    /// </summary>
    public int GAME_PLAYFORM
    {
        get
        {
            switch (ProjectDataManager.BuildTarget)
            {
                case eBuildTarget.Android: return 1;
                case eBuildTarget.iOS: return 2;
                default: return 0;
            }
        }
    }

    /// <summary>
    /// The version shown on the login screen.
    /// </summary>
    public string Show_Version { get { return Bundle_Version_Name; } }
}
