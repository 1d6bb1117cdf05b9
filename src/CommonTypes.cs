/*
 * Project-wide plain data types and enums for modules, messages, requests, pooling and math
 * helpers. Nothing here has behaviour, so each value means only what the code that switches on it
 * makes of it.
 */
using UnityEngine;

public struct Mat
{
	public int cols;
	public int rows;
	public byte[] data;
}

public enum MathOperator
{
	Addition,
	Subtraction,
	Multiplication,
	Division
}

/// <summary>
/// The fields are declared out of row order, so the struct's sequential memory layout follows this
/// declaration order, not the m00..m22 naming.
/// </summary>
internal struct Matrix3x3
{
	public float m00;
	public float m22;
	public float m02;
	public float m12;
	public float m21;
	public float m11;
	public float m01;
	public float m20;
	public float m10;
}

public enum ModuleBtnType
{
	Unknown,
	play,
	pause,
	stop,
	play_pause,
	listen,
	general,
	random,
	scratchcard
}

/// <summary>
/// Unknown is -1, so imageoverlay is 0 and the implicit values run up to livingtext at 19.
/// NewModule jumps to 101, which makes m4 102 and the rest run up to member at 109.
/// </summary>
public enum ModuleType
{
	Unknown = -1,
	imageoverlay,
	photoframe,
	videoplayback,
	tryout,
	model3d,
	text_detection,
	xray,
	keyframevideo,
	drawar,
	video,
	vr360,
	audio,
	webview,
	email,
	scratch_card,
	phone,
	address,
	form,
	bgm_control,
	livingtext,
	NewModule = 101,
	m4,
	channel,
	shopping,
	events,
	couponcode,
	raw_content,
	exchange,
	member
}

public enum MsgBtnType
{
	None,
	OKOnly,
	OKCancel,
	YesNo,
	Custom1Slot,
	Custom2Slot
}

public enum MsgShowType
{
	NoneToNone,
	NoneToFade,
	FadeToNone,
	FadeToFade
}

public enum NGUIUIShowCallBackOption
{
	WaitAllDone,
	BySec
}

public enum NGUIUIShowType
{
	Disable,
	ByValue,
	ByAnimation,
	ByAniValueTool
}

public struct ObjTransformInfo
{
	public Transform Parent;
	public Vector3 Pos;
	public Vector3 Rot;
	public Vector3 Scale;
}

internal struct PairStat
{
	public double mean;
	public int idx;
}

public enum PoolLoadPathMethod
{
	None,
	FromResources,
	FromPath
}

/// <summary>
/// Codes are grouped by hundreds (101–102, 201–208, 301–302), and WaitForStart is 1. Declaration
/// order differs from numeric order, for example Handling (206) is declared after WaitForStart.
/// </summary>
public enum RequestStatus
{
	None = 0,
	HasEmptyParam = 101,
	SameParamKey = 102,
	GetWWWSuccess = 201,
	GetJasonSuccess = 202,
	ConnectError = 203,
	NoNetwork = 204,
	FormatError = 205,
	Interrupt = 301,
	WaitForStart = 1,
	Handling = 206,
	Success = 207,
	HasError = 208,
	RetryConnect = 302
}

public enum TextFormat
{
	txt,
	xls,
	xml,
	dat
}

public enum ValueModifier
{
	Basic,
	Percent
}

public enum WWWRequestErrorType
{
	NoError,
	UrlNull,
	WWWError,
	NoNetwork,
	LoadBundleError,
	LoadTextError,
	LoadImageError,
	LoadAudioError,
	RequestWWWNull
}

public enum FloatRoundType
{
	Round,
	RoundUp,
	RoundDown
}

public enum FindObjectMethod
{
	Name,
	Tag,
	Type,
	NameTag,
	NameType,
	TagType
}
