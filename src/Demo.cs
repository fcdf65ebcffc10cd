/*
 * Keeps a score of destroyed enemy ships and reloads the scene once the player's ship is
 * destroyed. Start subscribes to the player and to every other Ship present at that moment, and
 * each enemy handler unsubscribes itself, so a ship adds to the score once.
 */
using UnityEngine;

public class Demo : MonoBehaviour
{
    public int count = 3;
    public Ship player;

    public float restartTime = 5f;

    public UILayer hud;
    public UITextView uiScoreText;

    public GoldChest goldChest;
    public SailBlock sailBlock;

    private int score;

    private void Awake()
    {
        Game.KeyboardFix();
    }
    
    private void Start()
    {
        UpdateScore();
        player.onDestroyed += OnPlayerDestroyed;
        // Only ships present when Start runs are counted, and the player is skipped so that its
        // destruction restarts the level instead of scoring.
        foreach (Ship ship in FindObjectsOfType(typeof(Ship)))
        {
            if (ship != player)
            {
                RegisterShipEvent(ship);
            }
        }
    }
    
    private void RegisterShipEvent(Ship arg)
    {
        arg.onDestroyed += OnShipDestroyed;
    }
    
    private void UnregisterShipEvent(Ship arg)
    {
        arg.onDestroyed -= OnShipDestroyed;
    }
    
    private void OnShipDestroyed(Ship arg)
    {
        score++;
        UpdateScore();
        
        UnregisterShipEvent(arg);
    }
    
    private void OnPlayerDestroyed(Ship arg)
    {
        hud.show = false;
        // Invoke finds the method by its name, so this string must stay equal to the Restart
        // method's name.
        Invoke("Restart", restartTime);
    }
    
    private void UpdateScore()
    {
        uiScoreText.text = score.ToString();
    }

    private void Restart()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
