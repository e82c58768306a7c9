/// <summary>
/// Steps of a binding-learning session, from idle through each learning kind to ended or aborted.
/// </summary>
public enum LearningPass {
	idle,
	learnKey,
	learnControllerButton,
	learnAxis,
	learnProgressive,
	learningEnded,
	learningAborted
}
