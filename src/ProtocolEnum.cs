/*
 * Codes shared with the game server. SocketState: CONNECT_SUCCESS is the "no error" value of
 * TALRIVIASocket.ConnectError; the others are the 15-11 results (0 failed, 2 bag full, 3 daily
 * limit). LoginType.OFFLINE_LOGIN is loginTypeNum 0 (custom login). tMessageKind is a main
 * message number.
 */
namespace ProtocolEnum
{
	public enum SocketState
	{
		CONNECT_SUCCESS = 0,
		CONNECT_ERROR = 0,
		CONNECT_BAG_FULL = 2,
		CONNECT_MORE_DAY_OVER = 3,
	}

	public enum LoginType
	{
		OFFLINE_LOGIN = 0,
	}

	public enum tMessageKind
	{
		CMD_REQ_GET_LEVEL = 4,
	}
}
