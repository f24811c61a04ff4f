/// <summary>
/// The score goal: the score the level needs for its first star.
/// </summary>
public class ScoresPanel : GoalPanel {
	public UILabel scoreLabel;

	public void Sync() {
		scoreLabel.text = ((int)level.GetNeededScoreFor(1)).ToString();
	}
}
