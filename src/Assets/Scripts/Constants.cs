/// <summary>
/// Gathers the game's shared names and numbers by area. Many const strings are matched elsewhere at
/// run time: the PlayerPrefs keys that the session reads, and the tag the player script looks up.
/// Changing one loses data saved under the old string, or stops finding objects tagged with it. The
/// non-const statics in InGameSettings and WebServiceParameters are mutable global state that any
/// script can set. They outlive a scene load but not the process, unlike values saved under the
/// pref keys.
/// </summary>
public static class Constants {

	public static class InGameSettings {
		public const int ARENA_ENEMIES_MAX_INDEX = 6;
		public const float ARENA_ENEMIES_RANDOMER_STEP = 12f;
		public const float BONUS_CHANGE_FRAME_TIME = 0.5f;
		public const float BONUS_CREATE_Y = 0.5f;
		public const float BONUS_HEALTH_VALUE = 30f;
		public const float BONUS_MOVE_SPEED = 1.5f;
		public const float BULLET_OUT_OF_BOUND_DELTA = 11f;
		public const string BUNDLES_UNLOCKED_PREF = "BundleUnlocked";
		public const int CHAINSAW_WEAPON_INDEX = 4;
		public const float CHARACTER_MINIMIZE_SCALE_CONST = 0.5f;
		public const float CHARACTER_MINIMIZE_TOTAL_TIME = 8f;
		public const int CREATE_HEALTH_BONUS_TIME = 20;
		public const string DEFAULT_WEAPON_PREF = "DefaultWeapon";
		public const float ENEMIES_SPEED_UP_TIME = 10f;
		public const float ENEMY_GENERATE_TIME = 1.5f;
		public const float ENEMY_SPEED_UP_STEP = 0.2f;
		public const float ENEMY_SPEED_UP_STEP_LIMIT = 0.5f;
		public const float GAME_PROGRESS_BAR_UPDATE_INTERVAL = 0.01f;
		public const float GAME_WORLD_COLLIDER_WIDTH = 1f;
		public const string HEROES_UNLOCKED_PREF = "HeroUnlocked";
		public const float IPAD_MAXIMIZE_SCALE_CONST = 0.9f;
		public const float IPAD_ZOMBIE_GROUND_DELTA_Y = 0.3f;
		public const float IPHONE_MAXIMIZE_SCALE_CONST = 1f;
		public const string LEADERBOARD_ID_ARENA = "arena_kills";
		public const float RAGE_BAR_MAXIMIZE_DELAY = 3f;
		public const float RAGE_BAR_MINIMIZE_STEP = 0.005f;
		public const float RAGE_BULLET_DAMAGE = 100f;
		public const int SMALL_TEXT_LENGTH = 20;
		public const int SPECIAL_BONUS_CREATE_TIME_RAND_1 = 2;
		public const int SPECIAL_BONUS_CREATE_TIME_RAND_2 = 5;
		public const int SPECIAL_BONUS_IN_ARENA_CREATE_TIME = 40;
		public const string TOTAL_ENEMY_KILLED_PREF = "TotalEnemyKilled";
		public const string TUTORIAL_DONE = "TutorialDone";
		public const int U_MAD_BRO_KILL_COUNT = 50;
		public const float WEAPON_BAR_MINIMIZE_STEP = 0.001f;
		public const string WEAPON_UNLOCKED_PREF = "WeaponUnlocked";

		/// <summary>
		/// These are static rather than const, so the 512 defaults can be replaced at run time;
		/// MenuSettings holds pref keys with matching names.
		/// </summary>
		public static int GAME_ANIM_PREFFERED_WIDTH = 512;
		public static int GAME_ANIM_PREFFERED_HEIGHT = 512;
		public static int CurrentSelectedCharacter;
		public static float GameWorldSpeed;
		public static bool HeroChangedInShop;
		public static bool WeaponChangedInShop;
		public static bool IsArenaModeEnabled;
		public static bool IsBossLevel;
		/// <summary>
		/// While TUTORIAL_MODE is true, the session keeps playing frames until it turns false. Each
		/// frame the player script acts on the step flags below, checking JUMP, then LEFT_JOYSTICK,
		/// then RAGE, and acts only on the first one that is set.
		/// </summary>
		public static bool TUTORIAL_MODE;
		public static bool TUTORIAL_JUMP;
		public static bool TUTORIAL_DELAY_MODE;
		public static bool TUTORIAL_LEFT_JOYSTICK;
		public static bool TUTORIAL_RIGHT_JOYSTICK;
		public static bool TUTORIAL_RAGE;
		public static bool TUTORIAL_ENDING;
		public static bool TUTORIAL_ENDED;
		public static bool TUTORIAL_FINISHED;
	}

	public static class MenuSettings {
		/// <summary>
		/// The session polls this key for the value 1 for up to ten seconds after loading the first
		/// scene. If it never appears, the session stops with exit code 1.
		/// </summary>
		public const string ADDITIONAL_CONTENT_DOWNLAODED = "AdditionalContentDownloaded";
		public const string AD_REMOVED = "ADS REMOVED";
		public const string BUNDLE_BOUGHT = "BOUGHT";
		public const string FIRST_TIME_START_PREF = "FirstTimeStart";
		public const string GAME_ANIM_PREFFERED_HEIGHT_PREF = "GameAnimPrefferedHeight";
		public const string GAME_ANIM_PREFFERED_WIDTH_PREF = "GameAnimPrefferedWidth";
		public const string INTRO_VIDEO_LOADED = "IntroVideoLoaded";
		/// <summary>
		/// The story menu splits a level number N the same way: world (N-1)/10+1, button
		/// (N-1)%10+1. So level 23 is World3's Level3, and level 10 is World1's Level10.
		/// </summary>
		public const int LEVEL_COUNT_PER_WORLD = 10;
		/// <summary>
		/// The level number is appended to this prefix. The session reads 1 under LevelUnlocked
		/// plus n as level n won, and resumes from the first n below the requested level that lacks
		/// it. For example, with 1 stored for levels 1 and 2 and level 5 requested, play starts at
		/// 3.
		/// </summary>
		public const string LEVEL_UNLOCKED_PREF = "LevelUnlocked";
		public const string MUSIC_VOLUME_PREF = "MusicVolume";
		public const int PRESIDENT_BONUS_PRICE = 500;
		/// <summary>
		/// Holds the chosen hero's index, which is 0 when unset. The session maps it to a hero name
		/// after the character menu.
		/// </summary>
		public const string SELECTED_CHARACTER_PREF = "SelectedCharacter";
		public const string SELECTED_STRING = "SELECTED";
		public const string SELECT_STRING = "SELECT";
		public const string SFX_VOLUME_PREF = "SfxVolume";
		public const string SHOP_CANVAS_NAME = "ShopCanvas";
	}

	public static class ObjectTags {
		public const string BOSS_SHIELD_TAG = "BossShield";
		public const string BULLET_TAG = "Bullet";
		public const string CHAINSAW_TAG = "Chainsaw";
		/// <summary>
		/// The player script finds the hero by this tag. If no active object carries it, each frame
		/// of play only steps time.
		/// </summary>
		public const string CHARACTER_TAG = "Character";
		public const string ENEMY_TAG = "Enemy";
		public const string FLAME_TAG = "Flame";
		public const string GROUND_TAG = "Ground";
		public const string LASER_TAG = "Laser";
		public const string ROCKET_TAG = "Rocket";
		public const string ROCKET_BLAST_TAG = "RocketBlast";
	}

	public static class AnimationStrings {
		public const string CHAINSAW_DEATH_TRIGGER = "chainsawDeath";
		public const string EXPLODE_DEATH_TRIGGER = "explodeDeath";
		public const string FLAME_DEATH_TRIGGER = "flameDeath";
		public const string LASER_DEATH_TRIGGER = "laserDeath";
		public const string NORMAL_DEATH_TRIGGER = "death";
		public const string CHARACTER_GROUNDED_TRIGGER = "grounded";
		public const string CHARACTER_RUN_ANIM_TRIGGER = "speed";
	}

	public static class MethodNames {
		public const string ENEMY_PROCESS_SHOOT_METHOD_NAME = "ProcessShoot";
	}

	public static class CameraClipPlanes {
		public const int LEFT_PLANE = 0;
		public const int RIGHT_PLANE = 1;
	}

	public static class WebServiceParameters {
		public const string JOKES_URL = "https://api.gamesite.example/zombiez/jokes.xml";
		public const string DOWNLOADED_XML_NAME = "zombiez_jokes.xml";
		public const string UNLOCK_DATA_URL = "https://api.gamesite.example/zombiez/unlocks.xml";
		public const string DOWNLOADED_UNLOCK_DATA = "unlock_data.xml";
		public const string URL_STRING = "http://api.gamesite.example/zombiez/score";
		public const string DEVICE_ID_KEY = "device_id";
		public const string HERO_NAME_KEY = "hero_name";
		public const string LOCATION_KEY = "location";
		public const string ENEMIES_KILLED_KEY = "enemies_killed";
		public const string AUTORIZATION_KEY = "Authorization";
		public const string AUTODIZATION_VALUE = "Basic ZWxlY3Rpb253YXJ6OnpvbWJpZXo=";
		public const string APP_URL = "http://gamesite.example/electionwarz";

		public static string ZOMBIEZ_XML_DATA_PATH;
		public static string UNLOCK_DATA_PATH;
		/// <summary>
		/// While this is false, PListManager returns an empty string without reading
		/// ZOMBIEZ_XML_DATA_PATH.
		/// </summary>
		public static bool ZombiezJokesDownloaded;
		public static bool UnlockDataDownloaded;
	}

	public static class AdsKeys {
		public const string HEYZAPP_KEY = "electionwarz-heyzap-publisher-id";
	}
}
