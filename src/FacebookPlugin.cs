/*
 * Wraps the Facebook SDK and an Android Java plugin object in static state shared by the whole
 * game. init fetches the plugin instance and starts FB.Init, whose callback picks the next task
 * (login or invite) and, when the user is logged in, fetches the user's name and invitable
 * friends. PerformTask runs whichever task is available, and the login and invite results update
 * the task fields in their callbacks. Separately, ReplaceAvatarWithProfilePic hides an avatar
 * sprite behind a sibling texture and starts one image request per fbid. The picture then reaches
 * the registered textures through the request callback or by polling UpdateProfilePicTextures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.net;

public class FacebookPlugin {
	
    /// <summary>
    /// Task values are plain strings compared with ==, and AvailableTask always holds one of these
    /// three.
    /// </summary>
    public const string TASK_NONE   = "task_none";
    public const string TASK_LOGIN  = "task_login";
    public const string TASK_INVITE = "task_invite";

    private const string FB_PROFILE_PIC_FILENAME_PREFIX = "fbavatar_";

	private static AndroidJavaObject plugin;
	private static string gameObjectName;
	private static string gameName;
	private static string[] friendsIdsArray;
    /// <summary>
    /// Starts at TASK_NONE, so PerformTask does nothing until initComplete has chosen login or
    /// invite.
    /// </summary>
    private static string _AvailableTask = TASK_NONE;
    /// <summary>
    /// Becomes TASK_INVITE only when a sent invite reached at least one recipient, and outside code
    /// can also overwrite it through LastCompletedTask.
    /// </summary>
    private static string _LastCompleted = TASK_LOGIN;
	private static bool initialized = false;

    public static string userFbid = string.Empty;
    /// <summary>
    /// One fbid can feed several UITextures, for example the same friend shown in two panels, and
    /// all of them get the picture when it arrives.
    /// </summary>
    private static Dictionary<string, List<UITexture>> avatarTexturesByFbid = new Dictionary<string, List<UITexture>>();
    /// <summary>
    /// Holds at most one pending request per fbid; a later call for the same fbid overwrites the
    /// stored request.
    /// </summary>
    private static Dictionary<string, ImageRequest> imageRequestsByFbid = new Dictionary<string, ImageRequest>();

    public static string AvailableTask { get { return _AvailableTask; } }
    public static string LastCompletedTask { get { return _LastCompleted; } set { _LastCompleted = value; } }
    public static bool isInitialized { get { return initialized; } }

    /// <summary>
    /// The early return makes repeated calls do nothing once initialization has succeeded.
    /// </summary>
    public static void init(string gameObjectName, string gameName) {
        if (initialized) return;

        FacebookPlugin.gameObjectName = gameObjectName;
        FacebookPlugin.gameName = gameName;

		AndroidJavaClass pluginClass = new AndroidJavaClass("com.pririto.plugins.FacebookPlugin");
		plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
		// If the Java instance lookup returns null, init exits before FB.Init and leaves
		// initialized false, so later init calls retry and the dialog methods keep returning
		// early.
		if (plugin == null) return;
		
		FB.Init( initComplete, App.Config.facebook_app_id);
        initialized = true;
    }

    /// <summary>
    /// Callback passed to FB.Init; it decides the first task from the SDK's login state.
    /// </summary>
    private static void initComplete() {
        if (FB.IsLoggedIn) {
            userFbid = FB.UserId;

            _AvailableTask = TASK_INVITE;

            getName();
            getFriends();
        } else {
            _AvailableTask = TASK_LOGIN;
        }

        App.Tracker.track("FB" + Events.APP_LAUNCHED);
    }

    /// <summary>
    /// Called from FB.Login; when the user cancels or fails to log in, nothing changes and the task
    /// stays TASK_LOGIN.
    /// </summary>
    private static void loginComplete(FBResult result) {
        if(FB.IsLoggedIn) {

            // The id is stored both here and in ClubManager so that both hold the logged-in user.
            ClubManager.ServerUserFbid = userFbid = FB.UserId;

            if (!string.IsNullOrEmpty(userFbid)) {
                // Force profile_avatar_id back to -2 (Facebook Profile Picture) on login.
                App.Player.Properties.profile_avatar_id = -2;
            }

            MonoSingletonSelfGenerating<ChallengeTracker>.Instance.FacebookAction();

            _LastCompleted = TASK_LOGIN;
            _AvailableTask = TASK_INVITE;
            ConnectToFacebook.OnCompleteLogin();

            getName();
            getFriends();
        }
    }
	
	/// <summary>
	/// Login requests email, friends and publishing permissions; the invite branch picks a random
	/// message and sends it to the stored friend ids when there are any.
	/// </summary>
	public static void PerformTask() {
        if (_AvailableTask == TASK_NONE) {
            return;
        }

        if (_AvailableTask == TASK_LOGIN) {
            TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Facebook;
            FB.Login("email,user_friends,publish_actions", loginComplete);
        } else if (_AvailableTask == TASK_INVITE) {
            TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Facebook;

			// Create lists of various possible invite messages, choose the invite message to be used.
            List<string> creativeMessageList = new List<string>();
			
			creativeMessageList.Add("Only my true friends will click this. Are you one of them?");
			creativeMessageList.Add("My top 5: cats, cats, cats, cats, and this game!");
			creativeMessageList.Add("I found out how you can earn millions of credits using one weird trick! Can you?");
			creativeMessageList.Add("Click here to see why 10 A-list celebrities will love this game!");
			creativeMessageList.Add("You’ll never believe what I found in this game! Click here to find out!");
			creativeMessageList.Add("What kind of friend are you really? Click here to find out!");
			
            // Vegas specific.
			creativeMessageList.Add("Don’t abandon me! Come back to " + gameName + " now!");
			creativeMessageList.Add("I wish we could go to Vegas together, but playing " + gameName + " is the next best thing!");
			
            // Slots specific.
			if (gameName.Contains("Slots")) {
				creativeMessageList.Add("If you have time to look at Facebook right now, you have time for a few spins! Play " + gameName + "!");
				creativeMessageList.Add("Even cats love these Slot Machines! Find out why here!");
			}

            // The int overload of Random.Range excludes the upper bound, so the index stays in
            // range: with 8 messages it is 0 to 7, and with the 10 used for Slots games it is 0 to
            // 9.
            int random = UnityEngine.Random.Range(0, creativeMessageList.Count);
            string message = creativeMessageList[random];

			if(friendsIdsArray != null && friendsIdsArray.Length > 0) {
				FB.AppRequest(message, friendsIdsArray, null, null, null, String.Empty, String.Empty, appRequestComplete);
			} else {
				// With no friend list, null recipients are passed and the target list is left to
				// the SDK's request dialog.
				FB.AppRequest(message, (string[])null, null, null, null, String.Empty, String.Empty, appRequestComplete);
			}
        }
    }

    /// <summary>
    /// A non-empty Error field takes precedence over response text containing "error", because it
    /// is checked second. JSON is parsed only when neither is present, and the invite counts as
    /// done only when the "to" list is non-empty.
    /// </summary>
    private static void appRequestComplete(FBResult result) {
        string debugMessage = string.Empty;

        if (result.Text.Contains("error")) {
            debugMessage = result.Text;
        }

        if (!string.IsNullOrEmpty(result.Error)) {
            debugMessage = result.Error;
        }

        if (string.IsNullOrEmpty(debugMessage)) {
            var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

            if (dict.ContainsKey("to")) {
                var toList = dict["to"] as List<object>;

                if (toList.Count > 0) {
                    _LastCompleted = TASK_INVITE;

                    MonoSingletonSelfGenerating<ChallengeTracker>.Instance.FacebookAction();
                }
            }
        }
	}

    /// <summary>
    /// Builds a display name as the first name plus the initial of the last name; for example,
    /// first_name "Alex" and last_name "Stone" give "Alex S".
    /// </summary>
    private static void getName() {
		FB.API ("/me?fields=first_name,last_name", Facebook.HttpMethod.GET, delegate(FBResult result) {
			string name = string.Empty;
			
            // client-side debug
            Debug.Log("FbSDK Get Name result.Text: " + result.Text);

			if(string.IsNullOrEmpty(result.Error)) {
				var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
				
				if(dict.ContainsKey("first_name") && !string.IsNullOrEmpty(dict["first_name"].ToString())) {
					name = dict["first_name"].ToString();
				
					// The last initial is added only when first_name is present, so a response
					// with only a last name sets no name.
					if(dict.ContainsKey("last_name") && !string.IsNullOrEmpty(dict["last_name"].ToString())) {
						name += " " + dict["last_name"].ToString().Substring(0, 1);
					}
				
					// The profile name is overwritten only while the saved preference is still the
					// default "Player", so a name the player chose is kept.
					if(!string.IsNullOrEmpty(name) && PlayerPrefs.GetString("player_profile_name", "Player") == "Player") {
						App.Player.Properties.profile_name = name;
					}
				}
			} else {
                Debug.LogError("FbSDK Get Name response.Error: " + result.Error);
            }
			
		}, null);
	}
	
	/// <summary>
	/// Collects the invitable friend ids by joining each entry's "id" with commas and splitting
	/// them again. The result is stored in friendsIdsArray for the next invite.
	/// </summary>
	private static void getFriends() {
		FB.API ("/me/invitable_friends", Facebook.HttpMethod.GET, delegate(FBResult result) {
			if(!string.IsNullOrEmpty(result.Error)) {
				return;
			}
			
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			
			if(!dict.ContainsKey("data")) {
				return;
			}
			
			var friends = dict["data"] as List<object>;
			
			string idList = string.Empty;
			
			foreach (var target in friends) {
				var friend = target as Dictionary<string, object>;
				idList += friend["id"] + ",";
			}
			
			// An empty data list leaves idList empty and returns without touching friendsIdsArray,
			// so any earlier list stays in place.
			if(idList.Length <= 0) {
				return;
			}
			
			// Drops the trailing comma before splitting; for example, "a,b," becomes "a,b" and
			// then ["a","b"].
			idList = idList.Substring(0, idList.Length - 1);
			
			string[] allFriendIds = idList.Split(new char[] {','});
			
			// Invites target at most 50 friends. Above that, 50 entries of allFriendIds are chosen by
			// index through set.roll().
			if(allFriendIds.Length <= 50) {
				// there were less than 50 friends... just copy them all into the array
				friendsIdsArray = new string[allFriendIds.Length];
				Array.Copy(allFriendIds, friendsIdsArray, allFriendIds.Length);
			} else {
				friendsIdsArray = new string[50];
				RandomSet set = new RandomSet();
				for(int i = 0; i < allFriendIds.Length; i++) {
					// Each friend index is added with the same weight of 1.
					set.add(i, 1);
				}
				
				for(int i = 0; i < friendsIdsArray.Length; i++) {
					friendsIdsArray[i] = allFriendIds[set.roll()];
				}
			}
		}, null);
	}

    /// <summary>
    /// Posts the achievement URL built from the game server address to the user's achievements.
    /// </summary>
    private static void unlockAchievement() {
		Dictionary<string, string> param = new Dictionary<string, string>();
		
		string achievementUrl = App.Config.GetServerURL() + "/facebook/achievements/1";
		
		param.Add("achievement", achievementUrl);
		
		FB.API("/me/achievements", Facebook.HttpMethod.POST, null, param);
	}
	
	public static void requestAppUserId() {
		if(!initialized) return;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
		} else if(Application.platform == RuntimePlatform.Android) {
			object[] args = new object[1] { gameObjectName };
			// The game object name is passed so the plugin can address its reply to that object.
			plugin.Call("requestAppUserId", args);
		}
	}
	
	/// <summary>
	/// Always returns false, regardless of initialization.
	/// </summary>
	public static bool CanShareDialog() {
		return false;
	}

	public static void ShareDialog() {
		if(!initialized) return;

		// The current UTC tick count is appended as a "v" parameter, so each call builds a
		// different image URL.
		string imageUrl = App.Config.GetServerURL() + App.Config.facebookViralImage + "&v=" + DateTime.UtcNow.Ticks.ToString();

		object[] args = new object[3] { gameObjectName, App.Config.facebookRecommenderUrl, imageUrl };
		bool successLaunching = plugin.Call<bool>("shareDialog", args);
	}
	
	public static bool CanMessageDialog() {
		if(!initialized) return false;

		// Returns false before init succeeds; otherwise the answer comes from the Java plugin.
		return plugin.Call<bool>("canMessageDialog");
	}
	
	public static void MessageDialog() {
		if(!initialized) return;

		string imageUrl = App.Config.GetServerURL() + App.Config.facebookViralImage + "&v=" + DateTime.UtcNow.Ticks.ToString();
			
		object[] args = new object[3] { gameObjectName, App.Config.facebookRecommenderUrl, imageUrl };
		bool successLaunching = plugin.Call<bool>("messageDialog", args);
	}
	
	/// <summary>
	/// Hides the sprite and shows a sibling UITexture named "fbprofilepic" in its place, creating
	/// it with the sprite's scale and position only if it does not exist yet. The texture is then
	/// registered under fbid and a 256x256 picture request is started.
	/// </summary>
	public static void ReplaceAvatarWithProfilePic(UISprite avatarSprite, string fbid) {
		if(avatarSprite == null) {
            return;
        }

		avatarSprite.enabled = false;
		
		UITexture profileTexture = null;
		if (avatarSprite.gameObject.transform.parent.Find( "fbprofilepic" ) == null) {
			GameObject go = new GameObject();
			go.name = "fbprofilepic";
			
			profileTexture = go.AddComponent<UITexture>();
			profileTexture.shader = Shader.Find("Unlit/Transparent Colored");
			
			go.transform.parent = avatarSprite.gameObject.transform.parent;
			go.transform.localScale = new Vector3(avatarSprite.gameObject.transform.localScale.x, avatarSprite.gameObject.transform.localScale.y, avatarSprite.gameObject.transform.localScale.z);
			go.transform.localPosition = new Vector3(avatarSprite.gameObject.transform.localPosition.x, avatarSprite.gameObject.transform.localPosition.y, avatarSprite.gameObject.transform.localPosition.z);
		}
		
		// Reached when the sibling already existed, so its existing UITexture is reused instead of
		// adding a second one.
		if(profileTexture == null) {
			profileTexture = avatarSprite.gameObject.transform.parent.Find( "fbprofilepic" ).gameObject.GetComponent<UITexture>();
		}
		
		// Check to see if this texture is in avatarTexturesList
		//  if not, add it.
		if(!avatarTexturesByFbid.ContainsKey(fbid)) {
			avatarTexturesByFbid.Add(fbid, new List<UITexture>());
		}
		
		List<UITexture> avatarTexturesList = avatarTexturesByFbid[fbid];
		// The Contains check stops the same texture from being registered twice when the method is
		// called again for that fbid.
		if(!avatarTexturesList.Contains(profileTexture)) {
			avatarTexturesList.Add(profileTexture);
		}
		
		// Setup ImageRequest for Profile Pic
		string requestUrlProfilePic = "https://graph.facebook.com/" + fbid + "/picture?width=256&height=256";
		// The filename carries the fbid after a fixed prefix, which is how onImageRequestPP finds
		// the textures to update.
		string filenameProfilePic = FB_PROFILE_PIC_FILENAME_PREFIX + fbid;
		ImageRequest imageRequest = new ImageRequest(requestUrlProfilePic, filenameProfilePic, onImageRequestPP,  true, false, true, true);
		
		imageRequestsByFbid[fbid] = imageRequest;
	}

    private static void onImageRequestPP(string filename, Texture2D image) {
        // Strips the prefix to recover the fbid; for example, "fbavatar_123" gives "123".
        string fbid = filename.Substring(FB_PROFILE_PIC_FILENAME_PREFIX.Length);
        var list = avatarTexturesByFbid[fbid];
        
        // Iterates backwards so that removing destroyed (null) textures does not shift later
        // entries past the loop index.
        for (int i = list.Count - 1; i >= 0; i--) {
            if (list[i] == null) {
                list.Remove(list[i]);
                continue;
            }

            list[i].mainTexture = image;
        }
    }

    /// <summary>
    /// Polling path: for every finished request that still has registered textures, it assigns the
    /// image to each of them. Keys are collected first and removed after the loop, because a
    /// Dictionary cannot be changed while it is being enumerated.
    /// </summary>
    public static void UpdateProfilePicTextures() {
		List<string> imageRequestsForRemoval = new List<string>();
		
		foreach(KeyValuePair<string, ImageRequest> kvp in imageRequestsByFbid) {
			string fbid = kvp.Key;
			ImageRequest imageRequest = kvp.Value;
			
			if(imageRequest == null || !imageRequest.completed || !avatarTexturesByFbid.ContainsKey(fbid)) {
				continue;
			}
			
			Debug.LogError("Finished Loading FB Profile Pic for FBID: " + fbid);
			
			List<UITexture> avatarTexturesList = avatarTexturesByFbid[fbid];
			
			foreach(UITexture texture in avatarTexturesList) {
				texture.mainTexture = imageRequest.imageTexture;
			}
			
			imageRequestsForRemoval.Add(fbid);
		}
		
		foreach(string fbid in imageRequestsForRemoval) {
			// Both maps drop the fbid, so a later ReplaceAvatarWithProfilePic call for it starts a
			// new list and a new request.
			imageRequestsByFbid[fbid].Cleanup();
			imageRequestsByFbid.Remove(fbid);
			avatarTexturesByFbid.Remove(fbid);
		}
	}
	
	/// <summary>
	/// Undoes ReplaceAvatarWithProfilePic: it shows the sprite again, removes its texture from
	/// every fbid list so no callback writes to it, and destroys the sibling object.
	/// </summary>
	public static void RevertProfilePicToAvatar(UISprite avatarSprite) {
		if(avatarSprite == null) return;

		avatarSprite.enabled = true;
		
		Transform profilePicTransform = avatarSprite.gameObject.transform.parent.Find("fbprofilepic"); 
		if(profilePicTransform != null) {
			UITexture avatarTexture = profilePicTransform.gameObject.GetComponent<UITexture>();
			if(avatarTexture != null) {
				foreach(List<UITexture> avatarTextures in avatarTexturesByFbid.Values) {
					if(avatarTextures.Contains(avatarTexture)) {
						avatarTextures.Remove(avatarTexture);
					}	
				}
			}
			
			UnityEngine.Object.Destroy(avatarSprite.gameObject.transform.parent.Find("fbprofilepic").gameObject);
		}
	}
}
