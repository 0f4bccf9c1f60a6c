namespace ZalraRia.Edge.Config;

/// <summary>The session role, the server kind and whether the player is an admin.</summary>
public readonly struct SessionFacts
{
    public SessionFacts(SessionKind kind, ServerKind server, bool admin)
    {
        Kind = kind;
        Server = server;
        Admin = admin;
    }

    /// <summary>
    /// Single player counts as an Edge server with an admin, so it holds authority and can unlock
    /// cheats.
    /// </summary>
    public static SessionFacts SinglePlayer { get; } = new(SessionKind.SinglePlayer, ServerKind.Edge, true);

    public SessionKind Kind { get; }
    public ServerKind Server { get; }
    public bool Admin { get; }

    /// <summary>
    /// Every session kind except RemoteClient holds authority, including any kinds added later.
    /// </summary>
    public bool IsAuthority => Kind != SessionKind.RemoteClient;
}

public enum SessionKind { SinglePlayer, RemoteClient, Host, DedicatedServer }

/// <summary>Whether the server runs Edge.</summary>
public enum ServerKind { Edge, WithoutEdge }
