/*
 * Wraps EtceteraBinding calls for sharing and rating prompts, using strings localized to the
 * device's current language. A tell-a-friend mail is built from SUBJECT, BODY and an app link
 * keyed by the stored gameTag. The review prompt appears three seconds after it starts, either
 * from Start when review_ask_for is set or from ReviewStart.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Etcetera : MonoBehaviour {

	private string currLanguage;
	private string emailSubject;
	private string emailBody;
	private string emailLink;
	public bool review_ask_for;

	public virtual void Start() {
		if(review_ask_for) StartCoroutine(AskForReview());
	}
		
	public virtual void TellChoice() {
		EtceteraBinding.showAlertWithTitleMessageAndButtons("Free Golden Pins", "Tell a friend by email or text message to earn Golden Pins!", "E-mail", "Text Msg");
	}
	
	public virtual void TellAFriendScreenshot() {
		
		string tTag = PlayerPrefs.GetString("gameTag");
		currLanguage = EtceteraBinding.getCurrentLanguage();
		
		string emailSubject = EtceteraBinding.getLocalizedString("SUBJECT", currLanguage);
		string emailBody = EtceteraBinding.getLocalizedString("BODY", currLanguage);
		string emailLink = EtceteraBinding.getLocalizedString("APPURL" + tTag, currLanguage);
		
		// free
		if(PlayerPrefs.GetInt("gameFree")==1) {
			EtceteraBinding.showMailComposer("", emailSubject, emailBody + emailLink, true);
			Debug.Log("Tell A Friend No Screenshot");
		}
		// Full
		else{
			StartCoroutine(EtceteraBinding.showMailComposerWithScreenshot(this, "", emailSubject, emailBody + emailLink, true));
			Debug.Log("Tell A Friend Screenshot");
		}
	}

	public virtual void ReviewStart() {
		StartCoroutine(AskForReview());
	}
	
    public virtual IEnumerator AskForReview() {
        yield return new WaitForSeconds(3);
		
		string currLanguage = EtceteraBinding.getCurrentLanguage();
		string reviewTitle = EtceteraBinding.getLocalizedString("REVIEWTITLE", currLanguage);
		string reviewBody = EtceteraBinding.getLocalizedString("REVIEWBODY", currLanguage);
		string tTag = PlayerPrefs.GetString("gameTag");
		
		// The key is suffixed with gameTag, so each tag can map to its own review URL.
		string reviewURL = EtceteraBinding.getLocalizedString("REVIEWURL"+tTag, currLanguage);
		
        EtceteraBinding.askForReview(reviewTitle, reviewBody, reviewURL);
		
		Debug.Log("Asked for Review...");
    }
}
