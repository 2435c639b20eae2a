/*
 * Declares an attribute that pairs an option with a value for classes, methods and properties,
 * then a set of plain enums of named integer codes for Android, mobile advertising and
 * game-service plugins. The enums hold no logic. Their explicit numbers are what a cast to or from
 * int yields, so changing one changes every such conversion.
 */
using System;
using Unity.IL2CPP.CompilerServices;

namespace Unity.IL2CPP.CompilerServices
{
	/// <summary>
	/// The checks the IL2CPP compiler can leave out of a class, method or property.
	/// </summary>
	public enum Option
	{
		NullChecks = 1,
		ArrayBoundsChecks = 2,
		DivideByZeroChecks = 3
	}

	/// <summary>
	/// AllowMultiple lets one target carry several of these attributes, and Inherited = false keeps
	/// them off derived classes and overriding members.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
	public class Il2CppSetOptionAttribute : Attribute
	{
		/// <summary>
		/// Both values are fixed at construction, and the private setters keep them read-only to
		/// users of the attribute.
		/// </summary>
		public Il2CppSetOptionAttribute(Option option, object value)
		{
			Option = option;
			Value = value;
		}

		public Option Option { get; private set; }
		public object Value { get; private set; }
	}
}


// AndroidNativeAPI

public enum AN_CameraCaptureType
{
	Thumbnail = 0,
	FullSizePhoto = 1
}

public enum AN_ExternalStorageType
{
	Music = 0,
	Podcasts = 1,
	Ringtones = 2,
	Alarms = 3,
	Notifications = 4,
	Pictures = 5,
	Movies = 6,
	Download = 7,
	DCIM = 8,
	Documents = 9
}

public enum AN_InAppType
{
	Consumable = 0,
	NonConsumable = 1,
	Subscription = 2
}

public enum AN_LicenseErrorCode
{
	ERROR_NONE = 0,
	ERROR_RETRY = 1,
	ERROR_CHECK_IN_PROGRESS = 2,
	ERROR_INVALID_PACKAGE_NAME = 3,
	ERROR_INVALID_PUBLIC_KEY = 4,
	ERROR_MISSING_PERMISSION = 5,
	ERROR_NON_MATCHING_UID = 6,
	ERROR_NOT_MARKET_MANAGED = 7,
	ERROR_UNKNOWN = 8
}

public enum AN_LicenseStatusCode
{
	RESULT_ALLOW = 0,
	RESULT_DONTALLOW = 1,
	RESULT_ERROR = 2
}

public enum AN_PermissionState
{
	PERMISSION_GRANTED = 0,
	/// <summary>
	/// Denied is -1, so casting any positive integer gives no named member.
	/// </summary>
	PERMISSION_DENIED = -1
}

public enum AN_PlusBtnAnnotation
{
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2
}

public enum AN_PlusBtnSize
{
	SIZE_SMALL = 0,
	SIZE_MEDIUM = 1,
	SIZE_TALL = 2,
	SIZE_STANDARD = 3
}

public enum AN_PushNotificationService
{
	Google = 0,
	OneSignal = 1,
	Parse = 2
}

public enum AdroidActivityResultCodes
{
	/// <summary>
	/// RESULT_OK is -1 and RESULT_CANCELED is 0, so default(AdroidActivityResultCodes) reads as
	/// cancelled, not success.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AndroidCameraImageFormat
{
	JPG = 0,
	PNG = 1
}

public enum AndroidDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5
}

public enum AndroidDialogTheme
{
	ThemeDeviceDefaultDark = 0,
	ThemeDeviceDefaultLight = 1,
	ThemeHoloDark = 2,
	ThemeHoloLight = 3,
	ThemeTraditional = 4
}

// GoogleMobileAd

public enum GADBannerSize
{
	/// <summary>
	/// Numbering starts at 1, so default(GADBannerSize), which is 0, matches no named size.
	/// </summary>
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}

public enum GK_CollectionType
{
	/// <summary>
	/// GLOBAL is 1 and FRIENDS is 0 here, the reverse of GPCollectionType, so casting one to the
	/// other swaps their meaning.
	/// </summary>
	GLOBAL = 1,
	FRIENDS = 0
}

public enum GK_InviteRecipientResponse
{
	Accepted = 0,
	Declined = 1,
	Failed = 2,
	Incompatible = 3,
	UnableToConnect = 4,
	NoAnswer = 5
}

public enum GK_MatchSendDataMode
{
	RELIABLE = 0,
	UNRELIABLE = 1
}

public enum GK_MatchType
{
	TurnBased = 0,
	RealTime = 1
}

public enum GK_PhotoSize
{
	GKPhotoSizeSmall = 0,
	GKPhotoSizeNormal = 1
}

public enum GK_PlayerConnectionState
{
	Unknown = 0,
	Connected = 1,
	Disconnected = 2
}

public enum GK_TimeSpan
{
	/// <summary>
	/// Declared from highest to lowest, yet TODAY is still 0, and GPBoardTimeSpan uses the same
	/// three numbers.
	/// </summary>
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GK_TurnBasedMatchStatus
{
	Unknown = 0,
	Open = 1,
	Ended = 2,
	Matching = 3
}

public enum GK_TurnBasedParticipantStatus
{
	Unknown = 0,
	Invited = 1,
	Declined = 2,
	Matching = 3,
	Active = 4,
	Done = 5
}

public enum GPAchievementState
{
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}

public enum GPAchievementType
{
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}

public enum GPBoardTimeSpan
{
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GPCollectionType
{
	GLOBAL = 0,
	FRIENDS = 1
}

public enum GPConnectionState
{
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}

public enum GPGameRequestType
{
	/// <summary>
	/// Starts at 1, so 0 matches no request type.
	/// </summary>
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum GPLogLevel
{
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3
}

public enum GP_AppStateStatusCodes
{
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	/// <summary>
	/// Codes jump from 7 to 14 and then to 2000, so the values are not a contiguous range and
	/// cannot be used as array indexes.
	/// </summary>
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

public enum GP_GamesActivityResultCodes
{
	/// <summary>
	/// Repeats the three AdroidActivityResultCodes values and adds codes from 10001 to 10008.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}
