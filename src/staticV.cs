/*
 * Holds game-wide state as static fields: player customisation, graphics and input settings,
 * connection details, moderation flags, version numbers and play statistics. Because the fields
 * are static, any script reads and writes the same values without needing a component instance,
 * and the values outlive scene loads. The class has no logic of its own. Each field starts at the
 * value written here, or at 0, false or empty if none is given.
 */
using System;
using UnityEngine;

[Serializable]
public class staticV : MonoBehaviour
{
	/// <summary>
	/// Unity does not serialize static fields, so these values never show in the Inspector or get
	/// saved with a scene. They reset only when the static state is reloaded.
	/// </summary>
	[NonSerialized]
	public static int petNumber;
	[NonSerialized]
	public static string RaptorName = "enter name";
	[NonSerialized]
	public static int RaptorSkin = 1;
	[NonSerialized]
	public static int hairNumber = 1;
	[NonSerialized]
	public static int wepNumber = 1;
	[NonSerialized]
	public static string colour = "green";
	[NonSerialized]
	public static string bossIP = "203.0.113.10";
	[NonSerialized]
	public static string news = String.Empty;
	[NonSerialized]
	public static string guiStatus = String.Empty;
	[NonSerialized]
	public static string quality = "Medium";
	/// <summary>
	/// Settings are kept as text such as "On" and "Off", so every check must match the exact
	/// string, case included.
	/// </summary>
	[NonSerialized]
	public static string shadows = "Off";
	[NonSerialized]
	public static string lights = "On";
	[NonSerialized]
	public static string blood = "On";
	[NonSerialized]
	public static string basicAim = "Off";
	[NonSerialized]
	public static string ConnectionType = String.Empty;
	[NonSerialized]
	public static string connectionTester = String.Empty;
	[NonSerialized]
	public static string MapType = String.Empty;
	[NonSerialized]
	public static int tempMute;
	[NonSerialized]
	public static int fullMute;
	[NonSerialized]
	public static int cheatStatus;
	[NonSerialized]
	public static bool playOffline;
	[NonSerialized]
	public static int PlayerAmount = 10;
	[NonSerialized]
	public static int tempBan;
	[NonSerialized]
	public static int fullBan;
	[NonSerialized]
	public static bool readTerms;
	/// <summary>
	/// The @ prefix lets the C# keyword event serve as a field name.
	/// </summary>
	[NonSerialized]
	public static int @event;
	[NonSerialized]
	public static int joinedSpawned;
	[NonSerialized]
	public static bool isDev;
	[NonSerialized]
	public static bool isAdmin;
	[NonSerialized]
	public static float thisVersion = 4.2f;
	/// <summary>
	/// This field stays 0 until something assigns it, so a comparison with thisVersion made before
	/// then sees 0.
	/// </summary>
	[NonSerialized]
	public static float remoteVersion;
	[NonSerialized]
	public static string gameName = "ron";
	[NonSerialized]
	public static string cameraDistance = "Normal";
	[NonSerialized]
	public static int rank = 1;
	[NonSerialized]
	public static float volume = 1.0f;
	[NonSerialized]
	public static string inverty = "No";
	[NonSerialized]
	public static string invertx = "No";
	[NonSerialized]
	public static string serverIP = String.Empty;
	[NonSerialized]
	public static string playerIP = String.Empty;
	[NonSerialized]
	public static string scoreStatic = String.Empty;
	[NonSerialized]
	public static int GamesPlayed;
	[NonSerialized]
	public static int PagesViewed;
	[NonSerialized]
	public static int TimesDied;
	[NonSerialized]
	public static int exp;
	[NonSerialized]
	public static int easterEggFound;
	[NonSerialized]
	public static int easterEggCamoFound;
	[NonSerialized]
	public static int PreviousMapType;
	[NonSerialized]
	public static int FirstCustomise;
	[NonSerialized]
	public static int BossesKilledTank;
	[NonSerialized]
	public static int BossesKilledSpino;
	[NonSerialized]
	public static int BossesKilledTrex;
	[NonSerialized]
	public static int BossesKilledTri;
	[NonSerialized]
	public static int BossesKilledAnk;
	[NonSerialized]
	public static int BossesKilledCar;
	[NonSerialized]
	public static int BossesKilledSuff;
	[NonSerialized]
	public static bool defeated;
	[NonSerialized]
	public static bool doneVersionCheck;
	/// <summary>
	/// The constructor sets nothing, since every field is static and already initialised by the
	/// class.
	/// </summary>
	public staticV() {}
}
