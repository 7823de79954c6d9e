using System;

namespace MyProtobuff
{
	// server 回傳的結果代碼 (與 server 約定的數值)
	public enum Error
	{
		// s 1-0 登入結果 (3 為自定義帳號或密碼不合法)
		ENPLAYER_JOIN_OK = 0,
		ENPLAYER_JOIN_Offset = 1,
		ENPLAYER_ERROR_PASSWD = 2,

		// s 1-10 斷線原因
		EN_SOCKET_DISCONNECT_CLIENT_HANDUP = 0,
		EN_SOCKET_DISCONNECT_SOMEONEELSELOGIN = 1,

		// s 3-2 購買結果
		EN_PURCHASE_SUCCESS = 1,

		// s 4-2 進行關卡結果
		EN_GRADE_ANSWER_FAIL = 0,
		EN_GRADE_ANSWER_SUCCESS = 1,
		EN_GRADE_COULD_NOT_JUMP = 2,
		EN_GRADE_POWER_NOT_ENOUGH = 3,
		EN_GRADE_LEAK_TICKET = 4,
		EN_GRADE_ROLE_FAIL = 5,
	}

	// 平台帳號綁定狀態
	public enum PLATFORM_BIND_STATUS
	{
		PLATFORM_BIND_STATUS_SUCCESS = 1,
		PLATFORM_BIND_STATUS_ALREADYBINGING = 2,
	}
}
