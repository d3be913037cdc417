/// <summary>
/// One player's progress, saved by PlayerManager as "key = value" lines.
/// </summary>
public class PlayerData
{
    public int totalCoins = 0;
    // One character per gift 1..15: '1' owned, '0' not.
    public string currentGifts = new string('0', 15);
    public int currentLevelID = 1;
    public int maxLevelID = 1;
    // 1 when the player is on the map, 0 when a level is to be played.
    public int currentProgress = 0;
    public string gameMode = "casual";
    // How often each of the 30 pictures was cleared.
    public string levelHistory = new string('0', 30);
    // Three cats per picture: '1' found, '0' not.
    public string currentCats = new string('0', 90);
}
