/*
 * Keeps registered players in a list in registration order, raising OnChange on every Register and
 * Unregister and logging each one. Players are looked up by empire index or by Steam ID. When
 * Steam is not running and the requested ID is zero, the single Graphical player is returned
 * instead. BindServices adds the service without waiting for the base binding.
 */
using Amplitude;
using Amplitude.Interop.Steamworks;
using Amplitude.Unity.Framework;
using Amplitude.Unity.Game;
using Amplitude.Unity.Runtime;
using Amplitude.Unity.Session;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerRepository : GameAncillary, IPlayerRepositoryService, global::Amplitude.Unity.Framework.IService, IRepositoryService<Player>, IEnumerable<Player>, IEnumerable
{
    private List<Player> players;

    public event EventHandler<PlayerRepositoryChangeEventArgs> OnChange;

    public PlayerRepository()
    {
        this.players = new List<Player>();
    }

    public override IEnumerator BindServices(IServiceContainer serviceContainer)
    {
        serviceContainer.AddService<IPlayerRepositoryService>(this);
        yield break;
    }

    public override void UnbindServices(IServiceContainer serviceContainer)
    {
        base.UnbindServices(serviceContainer);
        serviceContainer.RemoveService<IPlayerRepositoryService>();
    }

    public IEnumerator<Player> GetEnumerator()
    {
        return this.players.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.players.GetEnumerator();
    }

    /// <summary>
    /// A linear scan that returns the first player whose empire has the given index, or null when
    /// none does.
    /// </summary>
    public Player GetPlayerByEmpireIndex(int empireIndex)
    {
        for (int i = 0; i < this.players.Count; i++)
        {
            if (this.players[i].Empire.Index == empireIndex)
            {
                return this.players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// SingleOrDefault returns null when no player matches and throws InvalidOperationException
    /// when more than one does. The same holds for the Graphical fallback, whose result is also
    /// asserted to be non-null.
    /// </summary>
    public Player GetPlayerBySteamID(SteamID steamIDUser)
    {
        if (!SteamAPI.IsSteamRunning && (steamIDUser == SteamID.Zero))
        {
            Player player = this.players.SingleOrDefault<Player>(delegate (Player p) {
                return p.Type == PlayerType.Graphical;
            });
            Game.AssertNotNull(player);
            Network.LogWarning("[PlayerRepository] Steam is not running. Considering player on Empire#{0} (Type=Graphical) as the player you are looking for...", new object[] { player.Empire.Index });
            return player;
        }
        return this.players.SingleOrDefault<Player>(p => (p.SteamID == steamIDUser));
    }

    /// <summary>
    /// Returns a read-only wrapper over the live list, so later registrations show through it.
    /// </summary>
    public IList<Player> AsReadOnlyList()
    {
        return this.players.AsReadOnly();
    }

    public void NotifyChange(PlayerRepositoryChangeAction action, Player player)
    {
        if (this.OnChange != null)
        {
            this.OnChange(this, new PlayerRepositoryChangeEventArgs(action, player));
        }
    }

    /// <summary>
    /// The event is raised before the log line, and a player already in the list is added again.
    /// </summary>
    public void Register(Player player)
    {
        this.players.Add(player);
        this.NotifyChange(PlayerRepositoryChangeAction.Add, player);
        Game.Log("[PlayerRepository] Player '{0}' has been registered ({1}/{2}) on Empire #{3}.", new object[] { player.LocalizedName, player.Type, player.Location, player.Empire.Index });
    }

    /// <summary>
    /// List.Remove drops only the first occurrence, and the Remove event is raised even when the
    /// player was not in the list.
    /// </summary>
    public void Unregister(Player player)
    {
        this.players.Remove(player);
        this.NotifyChange(PlayerRepositoryChangeAction.Remove, player);
        Game.Log("[PlayerRepository] Player '{0}' has been unregistered ({1}/{2}) from Empire #{3}.", new object[] { player.LocalizedName, player.Type, player.Location, player.Empire.Index });
    }

    protected override void Releasing()
    {
        base.Releasing();
        this.players.Clear();
    }

    public int Count
    {
        get
        {
            return this.players.Count;
        }
    }
}
