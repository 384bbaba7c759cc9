/*
 * Saves and loads the owner's user data as a Google Play saved-games snapshot. save serialises the
 * owner through CSaveFileManager into UTF-8 bytes and writes a snapshot. load lists the available
 * saves, opens the first one, rebuilds the user from its bytes and resolves any conflict by
 * keeping the newer snapshot. Each request subscribes a handler that removes itself when its
 * result arrives, and loading-UI and result notices go out through the public Action fields. When
 * the Play connection is down, save and load start connecting and return without retrying.
 */
using System.Text;

using UnityEngine;

public class CCloudSaveManager : CSingletonMonobehaviour<CCloudSaveManager>

{
    private int maxNumberOfSavedGamesToShow = 1;

    #region import_public_method

	/// <summary>
	/// The no-op defaults let these actions be invoked before any caller assigns them.
	/// </summary>
	public System.Action<bool> callback_visible_loading_ui = ( a ) => { };
	public System.Action<bool> on_callback_saved = ( a ) => { };
	public System.Action<bool> on_callback_loaded = ( a ) => { };

	public void fetch()
    {
        // Unlike save and load, fetch does not check the connection before listing saves.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += android_fetch_callback;
        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
        this.show_loading( true );
    }

    public void save()
    {
		// The save data is built before the connection check, so it is dropped when save returns
		// early to connect.
		string save_data = CSingleton<CSaveFileManager>.Instance.make_savedata( CSingleton<CUserManager>.Instance.owner );
		if( !SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.IsConnected )
		{
			Debug.Log("GooglePlay connect");
            SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
            return;
        }

        GooglePlaySavedGamesManager.ActionGameSaveResult += android_save_callback;

        var coverImage = new Texture2D(128, 128, TextureFormat.RGB24, false);
        coverImage = Resources.Load<Texture2D>("google_coverImg");

        var data = Encoding.UTF8.GetBytes(save_data);                                        
        // Every save uses the same fixed snapshot name, and the description is the current local
        // time in ticks.
        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot("mmiracle_userinfo_001", System.DateTime.Now.Ticks.ToString(), coverImage, data,
        0L);

        this.show_loading( true );
    }

    public void load()
    {
        if (SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.IsConnected == false)
        {
			Debug.Log("GooglePlay connect");
            SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
            return;
        }

        this.show_loading( true );
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += android_load_callback;
        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
    }
    #endregion

    private void on_load_succeeded( byte[] data )
    {
        // Replaces the whole current user with one parsed from the snapshot's UTF-8 text, stores
        // it locally, then has the game manager refresh its ad state.
        CSingleton<CUserManager>.Instance.update(new CUser( Encoding.UTF8.GetString( data ) ));
        CSingleton<CUserManager>.Instance.owner.save();
		CSingletonMonobehaviour<CGameManager>.Instance.refresh_ad_state();
	}

    private void on_empty_data()
    {

    }

    #region common_callback

    private void android_fetch_callback(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= android_fetch_callback;
        Debug.Log("android_fetch_callback: " + res.Message);
        // The loading UI is hidden here and shown again below, so it stays up while the first
        // snapshot opens.
        this.show_loading( false );

        if (res.IsSucceeded)
        {
            Debug.Log("success");
            // An empty list ends the fetch quietly: on_empty_data does nothing and no result
            // callback fires.
            if (SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count <= 0)
            {
                this.on_empty_data();
                return;
            }
            
			this.show_loading( true );
			// Only the first entry of the plugin's list is opened.
			var meta = SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0];

            // This one-shot handler only hides the loading UI; fetch does not apply the snapshot data here.
            System.Action<GP_SpanshotLoadResult> on_loaded = null;
            on_loaded = ( GP_SpanshotLoadResult obj ) =>
			{
				GooglePlaySavedGamesManager.ActionGameSaveLoaded -= on_loaded;
				this.show_loading( false );
			};
            GooglePlaySavedGamesManager.ActionGameSaveLoaded += on_loaded;
            SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(meta.Title);
        }
        else
        {
            Debug.Log("failed");
        }
    }

    private void android_save_callback(GP_SpanshotLoadResult res)
    {        
        GooglePlaySavedGamesManager.ActionGameSaveResult -= android_save_callback;
        this.show_loading( false );
        Debug.Log("android_save_callback: " + res.Message);

        if (res.IsSucceeded)
        {
            Debug.Log("saved: " + res.Snapshot.meta.Title + " / " + res.Snapshot.meta.LastModifiedTimestamp);
        }
        else
        {
            Debug.Log("failed");
        }

		// on_callback_saved is raised whether the save succeeded or failed.
		this.on_callback_saved( res.IsSucceeded );
    }

    private void android_load_callback(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= android_load_callback;
        this.show_loading( false );
        Debug.Log("android_load_callback: " + res.Message);

        if (res.IsSucceeded)
        {

            foreach (var meta in SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves)
            {
                Debug.Log("Meta.Title: " + meta.Title);
                Debug.Log("Meta.Description: " + meta.Description);
                Debug.Log("Meta.CoverImageUrl): " + meta.CoverImageUrl);
                Debug.Log("Meta.LastModifiedTimestamp: " + meta.LastModifiedTimestamp);

            }

            // A successful listing with zero saves loads nothing, so it is told as a failed load.
            if (SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count > 0)
            {
                var meta = SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves[0];

                // The conflict handler is subscribed next to the load handler and removes itself
                // only when a conflict occurs, so a handler left by an earlier load is removed first.
                GooglePlaySavedGamesManager.ActionConflict -= android_conflict_callback;
                GooglePlaySavedGamesManager.ActionConflict += android_conflict_callback;
                GooglePlaySavedGamesManager.ActionGameSaveLoaded += android_loaded_callback;
                SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(meta.Title);
                this.show_loading( true );
            }
            else
            {
                this.on_callback_loaded( false );
            }
        }
        else
        {
            Debug.Log("fialed");

			this.on_callback_loaded( false );
		}

    }

    private void android_loaded_callback(GP_SpanshotLoadResult res)
    {
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= android_loaded_callback;
        this.show_loading( false );
        Debug.Log("ActionGameSaveLoaded: " + res.Message);

        if (res.IsSucceeded)
        {
            Debug.Log("Snapshot.Title: " + res.Snapshot.meta.Title);
            Debug.Log("Snapshot.Description: " + res.Snapshot.meta.Description);
            Debug.Log("Snapshot.CoverImageUrl): " + res.Snapshot.meta.CoverImageUrl);
            Debug.Log("Snapshot.stringData: " + res.Snapshot.stringData);
            Debug.Log("Snapshot.LastModifiedTimestamp: " + res.Snapshot.meta.LastModifiedTimestamp);
            Debug.Log("Snapshot.bytes.Length: " + res.Snapshot.bytes.Length);

            // on_load_succeeded runs before on_callback_loaded, so listeners told of success
            // already see the updated user.
            this.on_load_succeeded(res.Snapshot.bytes);
        }

        Debug.Log("Games Loaded: " + res.Message);

		this.on_callback_loaded( res.IsSucceeded );
	}

    private void android_conflict_callback(GP_SnapshotConflict result)
    {
        GooglePlaySavedGamesManager.ActionConflict -= android_conflict_callback;
        this.show_loading( false );

        Debug.Log("Conflict Detected: ");
        var origin = result.Snapshot;
        var conflict = result.ConflictingSnapshot;
        GP_Snapshot resolvedSnapshot = origin;
        // Keeps whichever snapshot has the later LastModifiedTimestamp, and on a tie the original
        // wins. For example, origin 1000 and conflict 2000 resolve to conflict.
        if (origin.meta.LastModifiedTimestamp < conflict.meta.LastModifiedTimestamp)
        {
            resolvedSnapshot = conflict;
        }
        result.Resolve(resolvedSnapshot);
    }

    #endregion

    private void show_loading( bool flag )
	{
		// Every loading-UI toggle goes through here, so an assigned callback sees each show and
		// hide in order.
		this.callback_visible_loading_ui( flag );
	}
}
