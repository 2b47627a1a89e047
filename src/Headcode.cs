/*
 * Gathers the integer codes that tag each message type exchanged with the server; BuyRequest, for
 * one, stores BUY_REQUEST in headCode beside its content string. Most codes come as
 * request/response or request/notify pairs with adjacent literals. The const members are
 * compile-time constants, usable as case labels and copied into calling code when it is compiled,
 * while the static int members are mutable fields read at run time. The literals mix hexadecimal
 * and decimal, so similar digits can stand for different numbers.
 */
using UnityEngine;

/// <summary>
/// Every field is public and static (const implies static), so codes are read as Headcode.NAME
/// without an instance.
/// </summary>
public class Headcode
{
	public const int LOGIN_REQUEST = 0x00000001;
	public const int LOGIN_RESPONSE = 0x00000002;
	/// <summary>
	/// Static int codes such as this one cannot be plain case labels, so code that branches on them
	/// has to compare at run time, for example with ==.
	/// </summary>
	public static int PICKCARD_NOTIFY = 0x00100004;
	public static int OTHER_PICKCARD_NOTIFY = 0x00100014;
	public static int CHUPAI_REQUEST = 0x00100001;
	public static int CHUPAI_RESPONSE = 0x00100102;
	public static int CHUPAI_NOTIFY = 0x00100002;
	/// <summary>
	/// 0x00100000 is 1048576; most codes below are this base plus a small offset, for example
	/// CHUPAI_REQUEST 0x00100001 is 1048577.
	/// </summary>
	public static int BTN_SHOW_NOTIFY = 0x00100000;


	public const int CREATEROOM_REQUEST = 0x00000009;
	/// <summary>
	/// Hex 0x00000010 is 16, not 10, while CREATEROOM_REQUEST is 9.
	/// </summary>
	public const int CREATEROOM_RESPONSE = 0x00000010;
	/// <summary>
	/// JOIN_ROOM_REQUEST, JOIN_ROOM_RESPONSE and STARTGAME_NOTIFY are decimal literals: 3, 4 and 18
	/// (0x12).
	/// </summary>
	public const int JOIN_ROOM_REQUEST = 3;
	public const int JOIN_ROOM_RESPONSE = 4;
	/// <summary>
	/// 0x0010A004 is 1048576 + 40960 + 4 = 1089540, distinct from both JOIN_ROOM_RESPONSE (4) and
	/// PICKCARD_NOTIFY (0x00100004, which is 1048580).
	/// </summary>
	public const int JOIN_ROOM_NOTIFY = 0x0010A004;
	public const int STARTGAME_NOTIFY = 18;
	/// <summary>
	/// 0x30 and 0x31 are 48 and 49.
	/// </summary>
	public const int HEAD_REQUEST = 0x00000030;
	public const int HEAD_RESPONSE = 0x00000031;
	/// <summary>
	/// This group runs from 0x00001001 to 0x00001004, that is 4097 to 4100.
	/// </summary>
	public const int BACK_ROOM_REQUEST = 0x00001001;
	public const int BACK_LOGIN_NOTIFY = 0x00001002;
	public const int RETURN_ONLINE_RESPONSE = 0x00001003;
	public const int REQUEST_CURRENT_DATA = 0x00001004;
	/// <summary>
	/// READY_REQUEST and READY_NOTIFY, like ROOMCARD_CHANGE_NOTIFY, GOLD_CHANGE_NOTIFY,
	/// QUIT_LOGIN_REQUEST, CLOSE_NOTIFY and ACTION_NO_OVER_NOTIFY, use repeated-pattern values
	/// outside the 0x00100000 block; for example, 0x00333333 is 3355443.
	/// </summary>
	public const int READY_REQUEST = 0x00333333;
	public const int READY_NOTIFY = 0x00444444;

	public static int PENGPAI_REQUEST = 0x00100005;
	public static int PENGPAI_NOTIFY = 0x00100006;

	public const int ALLRESULT_NOTIFY = 0x00100110;
	public const int SIGN_REQUEST = 0x00100027;
	public const int SIGN_RESPONSE = 0x00100028;
	public static int GANGPAI_REQUEST = 0x00100007;
	public static int GANGPAI_RESPONSE = 0x00100008;
	/// <summary>
	/// Like JOIN_ROOM_NOTIFY this sits in the 0x0010A000 range, so 0x0010A008 is 1089544 and
	/// differs from GANGPAI_RESPONSE's 0x00100008.
	/// </summary>
	public static int GANGPAI_NOTIFY = 0x0010A008;
	public const int RED_PACKET_REQUEST = 0x00100025;
	/// <summary>
	/// The record codes 0x00002001 to 0x00002003 are 8193 to 8195.
	/// </summary>
	public const int RECORD_REQUEST = 0x00002001;
	public const int RECORD_RESPONSE = 0x00002002;
	public const int ONE_RECORD_RESPONSE = 0x00002003;

	public static int GIVEUP_REQUEST = 0x00100015;

	/// <summary>
	/// These are decimal 275 and 276 (0x113 and 0x114), unrelated in value to DISSOLVE_TIME_* and
	/// DISSOLVE_CLUB_* in the 0x00100000 block.
	/// </summary>
	public static int DISSOLIVE_ROOM_REQUEST = 275;
	public static int DISSOLIVE_ROOM_NOTIFY = 276;

	public const int ROOMCARD_CHANGE_NOTIFY = 0x00777777;
	public const int GOLD_CHANGE_NOTIFY = 0x00666666;
	public const int SHOPBUY_REQUEST = 0x00100100;
	public const int SHOPBUY_RESPONSE = 0x00100101;
	public const int QUIT_LOGIN_REQUEST = 0x00555555;

	public static int CHIPAI_REQUEST = 0x00100011;
	public static int CHIPAI_NOTIFY = 0x00100012;
	/// <summary>
	/// Literals that look consecutive can be 7 apart: HUPAI_REQUEST 0x00100009 is 1048585 and
	/// HUPAI_NOTIFY 0x00100010 is 1048592.
	/// </summary>
	public static int HUPAI_REQUEST = 0x00100009;
	public static int HUPAI_NOTIFY = 0x00100010;
	/// <summary>
	/// These are decimal 19 and 20, right after STARTGAME_NOTIFY's 18.
	/// </summary>
	public static int QUIT_ROOM_REQUEST = 19;
	public static int QUIT_ROOM_NOTIFY = 20;
	/// <summary>
	/// 0x00001111 is 4369, outside the 4097 to 4100 group above.
	/// </summary>
	public static int OTHER_BACK_LOGIN_NOTIFY = 0x00001111;
	public static int BUY_REQUEST = 0x00100017;
	public static int TICKET_REQUEST = 0x00100019;
	public static int BUYTICKET_NOTIFY = 0x00100018;
	public const int REALNAME_REQUEST = 0x00100021;
	/// <summary>
	/// 0xffff09 is 16776969, which is within int range, so the const needs no cast.
	/// </summary>
	public const int ERROR_RESPONSE = 0xffff09;
	public const int HALF_REQUEST = 0x00100032;
	/// <summary>
	/// These are decimal 203 and 204, that is 0xCB and 0xCC.
	/// </summary>
	public const int CHAT_REQUEST = 203;
	public const int CHAT_RESPONSE = 204;
	public const int SHOP_REQUEST = 0x00100046;
	public const int SHOP_RESPONSE = 0x00100047;
	public const int SIGN_CONFIG_REQUEST = 0x00100048;
	public const int SIGN_CONFIG_RESPONSE = 0x00100049;
	public const int ACTIVITY_CONFIG_REQUEST = 0x00100050;
	public const int ACTIVITY_CONFIG_RESPONSE = 0x00100051;
	public const int CLOSE_NOTIFY = 0x696969;

	public const int ADVERTISEMENT_REQUEST = 0x00100061;
	public const int ADVERTISEMENT_RESPONSE = 0x00100062;

	public const int SYSTEMMSG_REQUEST = 0x00100063;
	public const int SYSTEMMSG_RESPONSE = 0x00100064;

	public const int EMAILLIST_REQUEST = 0x00100037;
	public const int EMAILLIST_RESPONSE = 0x00100038;
	public const int EMAIL_READ_REQUEST = 0x00100065;
	public const int EMAIL_READ_RESPONSE = 0x00100066;
	public const int EMAIL_DELE_REQUEST = 0x00100039;
	public const int EMAIL_DELE_RESPONSE = 0x00100040;

	public const int AGENT_REQUEST = 0x00100075;
	public const int AGENT_RESPONSE = 0x00100076;
	public const int KFWECHATID_REQUEST = 0x00100077;
	public const int KFWECHATID_RESPONSE = 0x00100078;

	public const int SHARE_REQUEST = 0x00100067;
	public const int SHARE_RESPONSE = 0x00100068;

	public const int INVITEGIFT_REWARDS_REQUEST = 0x00100085;
	public const int INVITEGIFT_REWARDS_RESPONSE = 0x00100086;

	public const int INVITEGIFT_REQUEST = 0x00100073;
	public const int INVITEGIFT_RESPONSE = 0x00100074;

	public const int NOTICE_REQUEST = 0x00100071;
	public const int NOTICE_RESPONSE = 0x00100072;
	public const int LUCKDRAW_CONFIG_REQUEST = 0x00100033;
	public const int LUCKDRAW_CONFIG_RESPONSE = 0x00100034;
	public const int LUCKDRAW_RESULT_REQUEST = 0x00100035;
	public const int LUCKDRAW_RESULT_RESPONSE = 0x00100036;
	public const int UPDATE_SCORE_NOTIFY = 0x00100087;
	public const int SHAIZI_NOTIFY = 0x00100042;

	public const int THE_SAME_IP_NOTIFY = 0x00100092;
	public const int CONTINUE_GAME_REQUEST = 0x00100091;

	public const int DISSOLVE_TIME_REQUEST = 0x00100093;
	public const int DISSOLVE_TIME_RESPONSE = 0x00100094;

	public const int NEXT_GAME_REQUEST = 0x00100095;
	public const int NEXT_GAME_RESPONSE = 0x00100096;

	public const int WELFARE_REQUEST = 0x00100079;
	public const int WELFARE_RESPONSE = 0x00100080;

	public const int WELFARE_PICKUP_REQUEST = 0x00100081;
	public const int WELFARE_PICKUP_RESPONSE = 0x00100082;

	public const int WELFARE_EXTRACTION_REQUEST = 0x00100083;
	public const int WELFARE_EXTRACTION_RESPONSE = 0x00100084;

	public const int KEFU_REQUEST = 0x00100029;

	public const int ROOM_INFO_REQUEST = 0x00100058;
	public const int ROOM_INFO_RESPONSE = 0x00100059;

	/// <summary>
	/// This shares the value 0x00100025 with RED_PACKET_REQUEST, so a switch over these const codes
	/// can carry only one of the two as a case label, and a receiver sees the same number for both.
	/// </summary>
	public const int DIBAO_GOLD_REQUEST = 0x00100025;
	public const int DIBAO_GOLD_RESPONSE = 0x00100026;

	public const int TRUSTEESHIP_REQUEST = 0x00100043;
	public const int TRUSTEESHIP_RESPONSE = 0x00100044;
	public const int CANCEL_TRUSTEESHIP_REQUEST = 0x00100045;

	public const int CHANGE_OPPONENT_REQUEST=0x00100097;//换对手
	public const int CHANGE_OPPONENT_RESPONSE=0x00100098;//换对手返回

	public const int NOT_SAME_IP_REQUEST=0x00100103;
	public const int NOT_SAME_IP_NOTIFY=0x00100104;

	/// <summary>
	/// SEND_ORDERID_RESPONSE 0x00100090 is the request plus 7 (1048713 to 1048720), because 0x89 +
	/// 1 is 0x8A.
	/// </summary>
	public const int SEND_ORDERID_REQUEST=0x00100089;

	public const int SEND_ORDERID_RESPONSE=0x00100090;

	public const int FIRSTPAY_CONFIG_REQUEST=0x00100052;
	public const int FIRSTPAY_CONFIG_RESPONSE=0x00100053;

	public const int ACTION_NO_OVER_NOTIFY=0x141414;

	public const int VERSION_REQUEST = 0x00100107;
	public const int VERSION_RESPONSE = 0x00100108;

	public const int ACCOUNT_INFO_REQUEST = 0x00100119;
	public const int ACCOUNT_INFO_RESPONSE = 0x00100120;

	/// <summary>
	/// The club codes are static int rather than const, and their pairs are declared out of numeric
	/// order; each response literal reads as the request's digits plus one.
	/// </summary>
	public static int CREATE_CLUB_REQUEST = 0x00100121;
	public static int CREATE_CLUB_RESPONSE = 0x00100122;

	public static int APPLY_JOIN_CLUB_REQUEST = 0x00100123;
	public static int APPLY_JOIN_CLUB_RESPONSE = 0x00100124;

	public static int CLUB_INFO_REQUEST = 0x00100133;
	public static int CLUB_INFO_RESPONSE = 0x00100134;

	public static int CLUB_LIST_REQUEST = 0x00100149;
	public static int CLUB_LIST_RESPONSE = 0x00100150;

	public static int ROOM_LIST_CLUB_REQUEST = 0x00100151;
	public static int ROOM_LIST_CLUB_RESPONSE = 0x00100152;

	public static int CREATE_ROOM_CLUB_REQUEST = 0x00100157;
	public static int CREATE_ROOM_CLUB_RESPONSE = 0x00100158;

	public static int ROOM_JOIN_CLUB_REQUEST = 0x00100155;
	public static int ROOM_JOIN_CLUB_RESPONSE = 0x00100156;

	public static int MEMBERLIST_CLUB_REQUEST = 0x00100135;
	public static int MEMBERLIST_CLUB_RESPONSE = 0x00100136;

	public static int STATISTICS_CLUB_REQUEST = 0x00100139;
	public static int STATISTICS_CLUB_RESPONSE = 0x00100140;

	public static int GAME_RECORD_LIST_CLUB_REQUEST = 0x00100141;
	public static int GAME_RECORD_LIST_CLUB_RESPONSE = 0x00100142;

	public static int AGREE_JOIN_CLUB_REQUEST = 0x00100125;
	public static int AGREE_JOIN_CLUB_RESPONSE = 0x00100126;

	public static int DEL_ROOM_CLUB_REQUEST = 0x00100159;
	public static int DEL_ROOM_CLUB_RESPONSE = 0x00100160;

	public static int CLUB_INFO_UPDATE_REQUEST = 0x00100153;
	public static int CLUB_INFO_UPDATE_RESPONSE = 0x00100154;

	public static int KICKOUT_CLUB_REQUEST = 0x00100131;
	public static int KICKOUT_CLUB_RESPONSE = 0x00100132;

	public static int EXIT_CLUB_REQUEST = 0x00100127;
	public static int EXIT_CLUB_RESPONSE = 0x00100128;

	/// <summary>
	/// 0x00100129 to 0x00100130 is a step of 7 (1048873 to 1048880), as with ACCOUNT_INFO_* at
	/// 0x00100119 and 0x00100120.
	/// </summary>
	public static int DISSOLVE_CLUB_REQUEST = 0x00100129;
	public static int DISSOLVE_CLUB_RESPONSE = 0x00100130;

	/// <summary>
	/// These two pairs are const again, so unlike the club codes above they can serve as case
	/// labels.
	/// </summary>
	public const int MICROPHONE_SWITCH_REQUEST = 0x00100145;
	public const int MICROPHONE_SWITCH_RESPONSE = 0x00100146;
	public const int GAME_PLAY_BACK_REQUEST = 0x00100147;
	public const int GAME_PLAY_BACK_RESPONSE = 0x00100148;


}
