namespace GNET
{
	/// <summary>
	/// Result codes of link and role server protocols (retcode / ErrorInfo.errcode); the name is
	/// also the key of its text in the game's NetErrorMsgMap.
	/// </summary>
	public enum NET_ERROR
	{
		ERR_SUCCESS = 0,

		// login and link
		ERR_ACCOUNT_LOCKED = 3,
		ERR_MULTI_LOGIN = 4,
		ERR_NO_LINE_AVALIABLE = 5,

		// role requests
		ERR_ROLE_NAME_INVALID = 6,
		ERR_ROLE_NAME_USED = 7,
		ERR_ROLE_FULL = 8,
		ERR_ROLE_NOT_FOUND = 9,

		// trade and power
		ERR_ROLE_IN_TRADE = 20,
		ERR_INSUFFICIENT_POWER = 21,

		// instances
		ERR_INSTANCE_CREATE_FAILED = 40,
		ERR_INSTANCE_TEAM_ONLY = 41,
		ERR_INSTANCE_OPEN_BY_LEADER = 42,
		ERR_INSTANCE_OPEN_PLAYER_LIMIT = 43,
		ERR_INSTANCE_OPEN_PLAYER_TOGETHER = 44,
		ERR_INSTANCE_OPEN_AROUND_PLAYER_LIMIT = 45,
		ERR_INSTANCE_NO_ENOUGH_VITAL = 46,
		ERR_INSTANCE_PERSON_LEVEL_LIMIT = 47,
		ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_DAY = 48,
		ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_WEEK = 49,
		ERR_INSTANCE_PERSON_STATUS_LIMIT = 50,
		ERR_INSTANCE_PRE_INST = 51,
		ERR_INSTANCE_PERSON_ITEM_LIMIT = 52,

		// team platform sign-up
		not_enough_vital = 60,
		dungeon_tired_percent_max = 61,
		premise_not_enough = 62,
		has_team = 63,
		queue_full = 64,

		// auction house
		ERR_AUCTION_NOT_FOUND = 70,
		ERR_AUCTION_PRICE = 71,
		ERR_AUCTION_BAR_FULL = 72,
		ERR_AUCTION_NOT_ENOUGH = 73,
		ERR_AUCTION_PACK_FULL = 74,

		// chat
		ERR_CHAT_NOT_ENOUGH_MONEY = 80,

		// friends
		ERR_FRIEND_EXIST = 81,

		// league
		ERR_LEAGUE_NOT_FOUND = 90,
		ERR_LEAGUE_NO_RIGHT = 91,
		ERR_LEAGUE_NO_APPLY = 92,
		ERR_LEAGUE_FULL = 93,
		ERR_LEAGUE_NAME_USED = 94,
		ERR_LEAGUE_CASTE_FULL = 95,
		ERR_LEAGUE_IN_LEAGUE = 96,
		ERR_ARENA_MIN_LEVEL = 301,			// ET.ERR: a member is below the battlefield tier's level
	}
}
