/*
 * Answers per-region configuration questions through static methods. Most of them return fixed
 * constants, so behaviour changes by editing return values rather than by reading settings. A few
 * consult runtime singletons: the SDK manager for guest login, and the function-switch table and
 * auth manager for the account-friend feature. GetThirdPartyTextKey maps a text type to a text key
 * and rewrites the provider part of that key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Trident;

public class UEDistrictConf
{
	public static bool IsAuctionGetBindCash()
	{
		return true;
	}

	public static bool IsEnableRadomName()
	{
		return false;
	}

	public static int GetMaxNameLen()
	{
		return 12;
	}

	public static bool IsEnableLocalNotify()
	{
		return false;
	}

	public static bool StopUpdateAudio()
	{
		return false;
	}

	public static bool IsSouthEastMobileControl()
	{
		return true;
	}

	public static bool IsMailSupportAddonAndMoney()
	{
		return true;
	}

	public static string GetLoginApplicationID()
	{
        return "YOUR_LOGIN_APPLICATION_ID";
	}

	/// <summary>
	/// Picks a key for each enum case. A type with no case leaves the empty string, and the
	/// replacement below returns it unchanged.
	/// </summary>
	public static string GetThirdPartyTextKey( ThirdPartyTextType textType )
	{
		string key = string.Empty;
		switch ( textType )
		{
		case ThirdPartyTextType.THIRD_PARTY_FRIEND:
			key = "FIREND_KAKAO_FRIEND";
			break;
		case ThirdPartyTextType.THIRD_PARTY_FRIEND_INVITE:
			key = "FIREND_KAKAO_FRIEND_INVITE";
			break;
		case ThirdPartyTextType.THIRD_PARTY_FRIEND_IN_GAME:
			key = "FIREND_KAKAO_FRIEND_IN_GAME";
			break;
		case ThirdPartyTextType.THIRD_PARTY_IN_SAME_SERVER:
			key = "FRIEND_KAKAO_IN_SAME_SERVER";
			break;
		case ThirdPartyTextType.THIRD_PARTY_NO_SAME_SERVER:
			key = "FRIEND_KAKAO_NO_SAME_SERVER";
			break;
		case ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG:
			key = "FIREND_KAKAO_FRIEND_SEND_INVITE_MSG";
			break;
		case ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG_SUCCESS:
			key = "FIREND_KAKAO_FRIEND_SEND_INVITE_MSG_SUCCESS";
			break;
		case ThirdPartyTextType.THIRD_PARTY_FRIEND_SEND_INVITE_MSG_FAIL:
			key = "FIREND_KAKAO_FRIEND_SEND_INVITE_MSG_FAIL";
			break;
		case ThirdPartyTextType.THIRD_PARTY_BIND_GUEST:
			key = "FIREND_KAKAO_FRIEND_BIND_GUEST";
			break;
		}

		// Each chosen key has its provider segment rewritten. For example, the
		// THIRD_PARTY_IN_SAME_SERVER case returns the literal above with that segment swapped for
		// the replacement string.
		key = key.Replace( "KAKAO", "LINE" );

		return key;
	}

	/// <summary>
	/// Binding is offered only while the SDK reports a guest-account login.
	/// </summary>
	public static bool CanBindThirdPartyAccount()
	{
		return SDKMan.GetInstance().IsGuestAccountLogin();
	}

	public static bool IsDisableGiftCard()
	{
		return false;
	}

	public static bool IsDisablePushSetting()
	{
		return true;
	}

	public static bool IsMultiLanguage()
	{
		return true;
	}

	/// <summary>
	/// A new list is built on each call, so callers may modify it without affecting later calls.
	/// </summary>
	public static List<LANGUAGE> GetSupportLanguageList()
	{
			return new List<LANGUAGE>
			{
					LANGUAGE.th,
					LANGUAGE.id,
					LANGUAGE.en
			};

	}

	public static bool Is3rdPartyWhatsNew()
	{
		return true;
	}

	public static bool IsAccountFriendFuncOpen()
	{
		// The function-switch check runs first. If the switch is off, the auth state is never
		// consulted.
		if ( !UEFunctionSwtich.Get().CheckFuncSwitch( UEFunctionSwtich.FUNC_TYPE.FUNC_ACCOUNT_FRIEND ) )
			return false;

		// When no auth manager instance exists, this check is skipped and the feature counts as
		// open. Otherwise the provider must be AuthProviderLINE.
		if ( null != AuthManager.getInstance() && AuthManager.getInstance().getProviderId() != AuthProvider.AuthProviderLINE )
			return false;

		return true;
	}

	public static bool CanShowLoginButton()
	{
		return false;
	}

	public static bool ShowSoutheastSetting()
	{
		return true;
	}
}
