using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test plays the scene that the example builds, as the example plays it.
public class GameTests
{
	static GameManager Start()
	{
		SceneManager.builder = Program.Build;
		SceneManager.LoadScene("Game");
		Program.Play("1");
		return GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	[Fact]
	public void StartShowsFullHealthAndNoScore()
	{
		GameManager gameManager = Start();
		Assert.Equal(3, gameManager.healthBar.value);
		Assert.Equal(3, gameManager.healthBar.maxValue);
		Assert.Equal("Score: 0000", gameManager.depthText.text);
	}
}
