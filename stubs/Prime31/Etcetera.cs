// Stands in for Prime31's EtceteraBinding (iOS alerts, mail composer, review prompt, localisation): logs what iOS would show.
using System.Collections;
using UnityEngine;

public static class EtceteraBinding
{
	public static string getCurrentLanguage() { return "en"; }

	// iOS gives the key back when no strings table has it; there is none here.
	public static string getLocalizedString(string key, string defaultValue) { return key; }

	public static void showAlertWithTitleMessageAndButtons(string title, string message, params string[] buttons)
	{
		Debug.Log("Alert not shown (no iOS): \"" + title + "\" \"" + message + "\" [" + string.Join(", ", buttons) + "]");
	}

	public static void showMailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		Debug.Log("Mail not sent (no iOS): to \"" + toAddress + "\" subject \"" + subject + "\" body \"" + body + "\"");
	}

	// Waits for the frame to be drawn (the screenshot), then opens the mail composer with it attached.
	public static IEnumerator showMailComposerWithScreenshot(MonoBehaviour script, string toAddress, string subject, string body, bool isHTML)
	{
		yield return null;
		Debug.Log("Mail with screenshot not sent (no iOS): to \"" + toAddress + "\" subject \"" + subject + "\" body \"" + body + "\"");
	}

	public static void askForReview(string title, string message, string iTunesUrl)
	{
		Debug.Log("Review prompt not shown (no iOS): \"" + title + "\" \"" + message + "\" " + iTunesUrl);
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, string title, string message, string iTunesUrl)
	{
		Debug.Log("Review prompt (after " + launchesUntilPrompt + " launches and " + hoursUntilFirstPrompt + " hours) not shown (no iOS): \"" + title + "\" \"" + message + "\" " + iTunesUrl);
	}
}
