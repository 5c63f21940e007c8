/*
 * Lazily created singleton that holds session state across scenes: the current level,
 * SessionStatus (1 when a level was chosen this session), the GameStatus string such as "Loose", a
 * leaderboard id and flags.
 */
using BravoBex;

public class GameManager
{
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }
        
    private GameManager()
    {
        
    }
    public string GameStatus;
    public int CurrentLevel=1;
    public int SessionStatus=0;
    public string leaderBoardID;
    public bool IsGameStart;
    public bool isBanner;
}
