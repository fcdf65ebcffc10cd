/*
 * Shows localized game messages on a small and a large FadeOutMsg display, and slides their shared
 * UILayer in or out.
 */
using UnityEngine;
using UILib;
using System;

public class CenterMsg : MonoBehaviour {
	public enum Message {
		WaveSpawn,
		WaveDie,
		GameWin,
		GameOver,
		KrakenCometh,
		KrakenDie
	}

	private const String WAVE_SPAWN_MESSAGE = "str_msg_WAVE_SPAWN_MESSAGE";
	private const String WAVE_SPAWN_LAST_MESSAGE = "str_msg_WAVE_SPAWN_LAST_MESSAGE";
	private const String WAVE_DIE_MESSAGE = "";
	private const String GAME_OVER_MESSAGE = "str_msg_GAME_OVER_MESSAGE";
	private const String GAME_WIN_MESSAGE = "str_msg_GAME_WIN_MESSAGE";
	private const String KRAKEN_COMETH_MESSAGE = "str_msg_KRAKEN_COMETH_MESSAGE";
	
	public UILayer layer;
	public FadeOutMsg uiSmallMsg;
	public FadeOutMsg uiLargeMsg;

	protected static void GetVersionInfo() {
	}

	/// <summary>
	/// Both shorter overloads forward to the three-argument form, filling the missing indexes with
	/// 0.
	/// </summary>
	public void ShowMessage(Message msg) {
		ShowMessage(msg, 0, 0);
	}

	public void ShowMessage(Message msg, int index) {
		ShowMessage(msg, index, 0);
	}

	/// <summary>
	/// Unlike ShowMessage, this checks each display for null and only clears its show flag, leaving
	/// text and alpha as they are.
	/// </summary>
	public void HideMessages()
	{
		if(uiSmallMsg)
		{
			uiSmallMsg.show = false;
		}
		if(uiLargeMsg)
		{
			uiLargeMsg.show = false;
		}
	}

	public void ShowMessage(Message msg, int index, int index2) {
		GetVersionInfo();

		// Hiding both displays first leaves at most one of them showing; a value with no case
		// here, such as KrakenDie, ends with both hidden.
		uiSmallMsg.Hide();
		uiLargeMsg.Hide();
		switch (msg) {
			case Message.WaveSpawn:
				uiSmallMsg.Show(string.Format(Language.Get(WAVE_SPAWN_LAST_MESSAGE)));
				break;
			case Message.WaveDie:
				uiSmallMsg.Show(string.Empty);
				break;
			case Message.GameWin:
				uiLargeMsg.Show(Language.Get(GAME_WIN_MESSAGE));
				break;
			case Message.GameOver:
				uiLargeMsg.Show(Language.Get(GAME_OVER_MESSAGE));
				break;
			case Message.KrakenCometh:
				uiSmallMsg.Show(Language.Get(KRAKEN_COMETH_MESSAGE));
				break;
		}
	}
	/// <summary>
	/// Shows Msg exactly as given, without a Language lookup and without hiding the other display
	/// first.
	/// </summary>
	public void ShowString(string Msg, bool bLarge)
	{
		if(bLarge)
		{
			uiLargeMsg.Show(Msg);
		}
		else
		{
			uiSmallMsg.Show(Msg);
		}
	}

	/// <summary>
	/// Only the layer moves; the text on either display is left unchanged.
	/// </summary>
	public void Show(Vector2 top, Vector2 center, float time) {
		layer.Move(top, center, time);
	}

	public void Hide(Vector2 top, float time) {
		layer.MoveTo(top, time);
	}
}
