namespace App.Views;

/// <summary>
/// The answer of a ChoicePage prompt.
/// </summary>
public enum LoginResult {
	Yes,
	No,
	Cancel
}

/// <summary>
/// The mode of a ChoicePage prompt: Default shows the Yes/No pair.
/// </summary>
public enum ServerRegion {
	Default
}
