using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
	public EngineTests()
	{
		EngineLoop.Reset();
	}

	[Fact]
	public void SceneObjectsRegisterAndSingletonsFindThem()
	{
		// As a scene wakes: fields are set on an inactive object, then it becomes active.
		GameObject host = new GameObject("host");
		host.SetActive(false);
		ObjectData data = host.AddComponent<ObjectData>();
		data.registerObjectByName = "mainMenu";
		GameItemValues values = host.AddComponent<GameItemValues>();
		values.enterGameItemValues = new[] { new GameItemValues.GameItemValue { name = "speed", value = new[] { 2f } } };
		host.SetActive(true);

		Assert.Same(host, ObjectManager.getGameObject("mainMenu"));
		Assert.Same(values, Singleton<GameItemValues>.instance);
		Assert.Equal(2f, Singleton<GameItemValues>.instance.gameItemValues["speed"].value[0]);

		Object.Destroy(host);
		EngineLoop.Frame();
		GameItemValues made = Singleton<GameItemValues>.instance;
		Assert.NotSame(values, made);
		Assert.Empty(made.gameItemValues);
	}
}
