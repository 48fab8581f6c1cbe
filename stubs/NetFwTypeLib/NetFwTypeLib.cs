// STAND-IN for the Windows Firewall COM type library (NetFwTypeLib), which exists only on Windows:
// the interfaces ProjectInstaller names, so that it compiles. Nothing implements them here, so the
// installer's firewall step ends in its own catch.
namespace NetFwTypeLib
{
    public enum NET_FW_SCOPE_ { NET_FW_SCOPE_ALL }

    public interface INetFwAuthorizedApplication
    {
        string Name { get; set; }
        bool Enabled { get; set; }
        string ProcessImageFileName { get; set; }
        NET_FW_SCOPE_ Scope { get; set; }
    }

    public interface INetFwAuthorizedApplications { void Add(INetFwAuthorizedApplication app); }

    public interface INetFwProfile { INetFwAuthorizedApplications AuthorizedApplications { get; } }

    public interface INetFwPolicy { INetFwProfile CurrentProfile { get; } }

    public interface INetFwMgr { INetFwPolicy LocalPolicy { get; } }
}
