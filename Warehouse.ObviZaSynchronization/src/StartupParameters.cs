/*
 * Parses command-line switches of the form -name or -name:value into properties that only the
 * parser can set. Defaults are set first and then overwritten by the arguments, with a later
 * switch of the same name replacing an earlier one. Names match regardless of case. Unknown names
 * and arguments not starting with a dash are ignored.
 */
using System;

namespace Warehouse.ObviZaSynchronization
{
  public class StartupParameters
  {
    private bool m_synchronize;
    private string m_syncAgentName;
    private string m_syncGroups;
    private string m_syncHttp;
    private string m_syncUser;
    private string m_syncUserPassword;

    public StartupParameters(string[] args)
    {
      LoadDefaults();
      ParseParameters(args);
    }

    /// <summary>
    /// Only Synchronize and SyncAgentName get defaults; the other properties stay null when their
    /// switch is absent. Because the constructor calls this virtual method, an override runs before
    /// a derived constructor body.
    /// </summary>
    public virtual void LoadDefaults()
    {
      Synchronize = false;
      SyncAgentName = String.Empty;
    }

    public bool Synchronize
    {
      get => m_synchronize;
      private set => m_synchronize = value;
    }

    public string SyncAgentName
    {
      get => m_syncAgentName;
      private set => m_syncAgentName = value;
    }

    public string SyncGroups
    {
      get => m_syncGroups;
      private set => m_syncGroups = value;
    }

    public string SyncHttp
    {
      get => m_syncHttp;
      private set => m_syncHttp = value;
    }

    public string SyncUser
    {
      get => m_syncUser;
      private set => m_syncUser = value;
    }

    public string SyncUserPassword
    {
      get => m_syncUserPassword;
      private set => m_syncUserPassword = value;
    }

    protected virtual void ParseParameters(string[] args)
    {
      for (int i = 0, n = args.Length; i < n; i++)
      {
        string arg = args[i];

        if (String.IsNullOrEmpty(arg) || !arg.StartsWith("-"))
        {
          continue;
        }

        // Splits at the first colon only, so -password:a:b keeps a:b as the value.
        string[] split = arg.Split(new[] {':'}, 2);

        if (split.Length == 1)
        {
          // A lone "-" reaches here with an empty name and makes ParseBooleanParameter throw
          // ArgumentNullException; "-:x" does the same in ParseStringParameter.
          ParseBooleanParameter(split[0].Substring(1));
        }
        else
        {
          // The value is trimmed but may be empty: -http: sets SyncHttp to an empty string, which
          // makes Main exit.
          ParseStringParameter(split[0].Substring(1), split[1].Trim());
        }
      }
    }

    protected virtual void ParseBooleanParameter(string parameter)
    {
      if (String.IsNullOrEmpty(parameter)) throw new ArgumentNullException("parameter");

      // Only sync and synchronize are flags, so a known string name given without a colon, such as
      // -http, is ignored.
      switch (parameter.ToLower())
      {
        case "sync":
        case "synchronize":
          Synchronize = true;
          break;
        default:
          return;
      }
    }

    protected virtual void ParseStringParameter(string parameter, string value)
    {
      if (String.IsNullOrEmpty(parameter)) throw new ArgumentNullException("parameter");

      switch (parameter.ToLower())
      {
        case "agent":
          SyncAgentName = value;
          break;
        case "groups":
          SyncGroups = value;
          break;
        case "http":
          SyncHttp = value;
          break;
        case "user":
          SyncUser = value;
          break;
        case "password":
          SyncUserPassword = value;
          break;
        default:
          return;
      }
    }
  }
}
