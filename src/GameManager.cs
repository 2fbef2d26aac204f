using UnityEngine;

/// <summary>
/// Runs a story: hands the turn between the boy and the octopus, counts hits, turns and deaths,
/// and shows the game-over panel when the boy is killed.
/// </summary>
public class GameManager : SingletonMonobeh<GameManager>
{
    [SerializeField]
    private Square _startSquare;
    [SerializeField]
    private GameObject _gameOverPanel;
    [SerializeField]
    private int _pointsForHit = 10;

    private TurnsCombo _turnsCombo = new TurnsCombo();

    public void StartGame()
    {
        _gameOverPanel.SetActive(false);
        _turnsCombo = new TurnsCombo();
        SingletonMonobeh<ScoresController>.Instance.ResetScore();
        SingletonMonobeh<Octopus>.Instance.ResetState();
        SingletonMonobeh<Character>.Instance.PlaceAndInit(_startSquare);
        // With no tentacles the octopus turn ends at once: it adds the first one and hands over.
        SingletonMonobeh<Octopus>.Instance.StartTurns();
    }

    public void CharacterEndTurn()
    {
        _turnsCombo.ReportTurn();
        SingletonMonobeh<ScoresController>.Instance.TotalTurns.Add(1);
        SingletonMonobeh<InGameMessage>.Instance.SetMessage(InGameMessageType.ENEMY_TURN);
        SingletonMonobeh<Octopus>.Instance.StartTurns();
    }

    public void OctopusEndTurn()
    {
        if (SingletonMonobeh<Character>.Instance.State != BoyState.Dead)
        {
            SingletonMonobeh<Character>.Instance.StartTurns();
        }
    }

    public void OctopusHited()
    {
        _turnsCombo.ReportAction();
        var scores = SingletonMonobeh<ScoresController>.Instance;
        scores.SetCombo(_turnsCombo.Counter);
        scores.TotalHits.Add(1);
        scores.AddScore(_pointsForHit);
    }

    public void KillOnSquere(Square square)
    {
        var character = SingletonMonobeh<Character>.Instance;
        if (character.State == BoyState.Dead || character.CurrentSquare != square)
        {
            return;
        }
        character.Kill();
        var scores = SingletonMonobeh<ScoresController>.Instance;
        scores.TotalDeaths.Add(1);
        scores.OnLose();
        _gameOverPanel.SetActive(true);
    }
}
