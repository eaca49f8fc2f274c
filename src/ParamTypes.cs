using UnityEngine;

/// <summary>
/// The generic Orient datatype Enumerate
/// </summary>
public enum Orient { PORTRAIT, LANDSCAPE };

/// <summary>
/// The generic PubType datatype Enumerate
/// </summary>
public enum PubType { QUATANEX_ANDROID, GARVIVIO_ANDROID, GARVIVIO_PREMIUM_ANDROID, GARVIVIO_IOS, ADFLY };

/// <summary>
/// The generic Res datatype Enumerate
/// </summary>
public enum Res { 
	RES_IOS_IPHONE_3,
	RES_IOS_IPHONE_4,
	RES_IOS_IPHONE_5,
	RES_IOS_IPAD_1,
	RES_IOS_IPAD_3,
    /// <summary>
    /// The ordinal of each entry depends on this order, so entries are added at the end when stored
    /// values may depend on it.
    /// </summary>
    RES_AND_1920x1080,
    RES_AND_1920x1020,
	RES_AND_1280x800, 
	RES_AND_1280x720, 
	RES_AND_1024x600,
    RES_AND_960x540,
	RES_AND_SD,
    RES_AND_SD_480x320,
	RES_AND_HD_CUSTOM,
    RES_AND_SD_CUSTOM
};

/// <summary>
/// Four unsigned 32-bit words, named A to D.
/// </summary>
internal struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
};
