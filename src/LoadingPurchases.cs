/*
 * Shows a purchase status popup whose text is set by ShowMessage and whose lifetime Update
 * measures from the time of the last message. A Wait message stays up, but if it was shown with
 * die set and errorLifeTime passes, it is replaced by Failed. Any other message hides itself
 * processEndShowTime seconds after it was shown, and a background tap can close it sooner when die
 * is set. The progress view is hidden whenever the last message is not Wait.
 */
using UnityEngine;

public class LoadingPurchases : UIMenu
{
	public enum Message
	{
		Success,
		Wait,
		Canceled,
		Failed,
		CheatBuy
	}

	public UIButtonWelvitor	bgButton;
	public float 			errorLifeTime = 15f;
	public float 			processEndShowTime = 1.5f;

	public UITextView		textView;
	public UIView 			progressView;
	
	/// <summary>
	/// Time.time of the most recent ShowMessage call; both timeouts in Update count from it.
	/// </summary>
	private float		msgTime;
	private bool		toDie;
	private Message		LastMessage;
	
	// Mensagens usadas no teste de IAP
	private const string SUCCESS_MESSAGE = "str_msg_SUCCESS_MESSAGE";
    private const string WAIT_MESSAGE = "str_msg_WAIT_MESSAGE";
    private const string CANCELED_MESSAGE = "str_msg_CANCELED_MESSAGE";
    private const string FAILED_MESSAGE = "str_msg_FAILED_MESSAGE";
	// Temporary message
	private const string TEMP_MESSAGE = "You succesfully bought the special weapons";

	private void Update()
	{
		// Only messages shown with die set can time out here: with the defaults, a Wait shown at
		// 10 s turns into Failed just after 25 s.
		if(toDie && Time.time - msgTime > errorLifeTime)
		{
			if(LastMessage == Message.Wait)
			{
				ShowMessage(Message.Failed, true);
			}
			else if(show)
			{
				toDie = false;
				Hide();
			}
		}
		
		if(LastMessage != Message.Wait && show && progressView != null)
			progressView.show = false;
		
		if((Time.time - msgTime > this.processEndShowTime) && (LastMessage != Message.Wait) && show)
		{
			Hide();	
		}
	}
	
	protected override void RegisterEvents() 
    {
		base.RegisterEvents();
        bIsEnabled = true;
        
        if (backButton != null)
        {       
            backButton.disabled = false;
        }

        UIManager.current.RegisterElement(bgButton);
        
        if(bgButton != null)
 			bgButton.onClicked 		+= OnBGButtonClicked;
    }
    
    
	protected override void UnRegisterEvents() 
    {
        base.UnRegisterEvents();
        UIManager.current.UnregisterElement(bgButton);
    	
        if(bgButton != null)
            bgButton.onClicked 		-= OnBGButtonClicked;
    }
    
    /// <summary>
    /// Each call restarts the timer and replaces die, so a later Wait shown without die cancels the
    /// timeout of an earlier one.
    /// </summary>
    public void ShowMessage(Message msg, bool die)
	{
		Debug.Log("ShowMessage");
		switch (msg)
		{
			case Message.Success:
				textView.text = "OK";
				break;
			case Message.Wait:
				textView.text = "Wait";
				break;
			case Message.Canceled:
				textView.text = "Cancelled";
				break;
			case Message.Failed:
				textView.text = "Failed";
				break;
			case Message.CheatBuy:
				textView.text = TEMP_MESSAGE;
				break;
		}
		LastMessage = msg;
		if(!show)
			Show();
			
		toDie = die;
		msgTime = Time.time;
	}
	
	private void OnBGButtonClicked(UIElement arg)
	{
		
		if(toDie && LastMessage != Message.Wait)
		{
			toDie = false;
			Hide();
		}
	}
	
}
