/*
 * Covers ResourceManager. The constructor resets frames and adds the Console, EvilLogger,
 * EasingManager and GameOptions objects the manager works with. It sets the default pool size to 1
 * and the increment to 2, and then calls init. Blueprints are placed straight into
 * gameObjectsBlueprints under test keys, and Free and Used read the sizes of a pool's free and
 * used lists.
 */
using UnityEngine;
using Xunit;

// Texture cache, object pools, timed objects, PoolerRecycler.
public class ResourceTests {
	public ResourceTests() {
		Frames.Reset();
		new GameObject("Console").AddComponent<Console>();
		GameObject log = new GameObject("Logger");
		log.AddComponent<EvilLogger>().loggingProfile = log.transform;
		new GameObject("Easings").AddComponent<EasingManager>();
		GameOptions options = new GameObject("Options").AddComponent<GameOptions>();
		options.defaultPoolerSize = 1;
		options.defaultPoolerIncrement = 2;
		ResourceManager.init();
	}

	static int Free(string pool) { return ResourceManager.freeGameObjectPool[pool].Count; }
	static int Used(string pool) { return ResourceManager.usedGameObjectPool[pool].Count; }

	[Fact]
	public void PoolsGrowByTheirIncrementAndTakeObjectsBack() {
		ResourceManager.gameObjectsBlueprints["TestCrate"] = new GameObject("Crate");
		// A pool of 2 that grows by 3: the third request finds it empty and adds 3, leaving 3 used
		// and 2 free.
		ResourceManager.createGameObjectPool("TestCrate", 2, 3);
		GameObject first = ResourceManager.loadAndInstantiateGameObject("TestCrate", new Vector3(1, 2, 3), Quaternion.identity);
		ResourceManager.loadAndInstantiateGameObject("TestCrate");
		ResourceManager.loadAndInstantiateGameObject("TestCrate");
		Assert.Equal(2, Free("TestCrate"));
		Assert.Equal(3, Used("TestCrate"));
		Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
		PooledObjectController pc = first.GetComponent<PooledObjectController>();
		ResourceManager.freeGameObject(first);
		// Freeing the same object twice, and freeing an object from no pool, both leave the free
		// count at 3; the controller's counts are expected to read 1 activation and 2
		// deactivations.
		ResourceManager.freeGameObject(first);
		ResourceManager.freeGameObject(new GameObject("stray"));
		Assert.Equal(3, Free("TestCrate"));
		Assert.Equal(new[] { 1, 2 }, new[] { pc.activated, pc.deactivated });

		ResourceManager.gameObjectsBlueprints["TestBarrel"] = new GameObject("Barrel");
		// A blueprint with no pool gets one on first use with the defaults: size 1, then growth by
		// 2 on the second request, leaving 1 free and 2 used.
		ResourceManager.loadAndInstantiateGameObject("TestBarrel");
		ResourceManager.loadAndInstantiateGameObject("TestBarrel");
		Assert.Equal(new[] { 1, 2 }, new[] { Free("TestBarrel"), Used("TestBarrel") });
	}

	[Fact]
	public void TimedObjectsGoAndTexturesAreCached() {
		ResourceManager.gameObjectsBlueprints["TestShot"] = new GameObject("Shot");
		// A non-pooled copy that destroys itself after 1 second: it still exists at 0.6 s and is
		// gone at 1.1 s.
		GameObject shot = ResourceManager.loadAndDestroyNonPooled("TestShot", Vector3.one, Quaternion.identity, 1);
		GameObject bullet = new GameObject("Bullet");
		bullet.AddComponent<PoolerRecycler>().lifeTime = 0.5f;
		ResourceManager.gameObjectsBlueprints["TestBullet"] = bullet;
		GameObject pooled = ResourceManager.loadAndInstantiateGameObject("TestBullet");
		// The PoolerRecycler returns the bullet after its 0.5 s lifetime: it is in use at 0.3 s
		// and back in the pool at 0.6 s.
		Frames.Step(0.3f);
		Assert.True(shot);
		Assert.Equal(1, Used("TestBullet"));
		Frames.Step(0.3f);
		Assert.Equal(0, Used("TestBullet"));
		Frames.Step(0.5f);
		Assert.False(shot);
		// handed out again: recycled after its lifetime, not by the timer of an earlier hand-out
		ResourceManager.loadAndInstantiateGameObject("TestBullet");
		Frames.Step(0.3f);
		// The bullet is freed by hand 0.3 s into its second hand-out and taken again. Counted from
		// this hand-out, it is still in use 0.3 s later, 0.6 s after the previous one, and returns
		// to the pool once 0.6 s have passed.
		ResourceManager.freeGameObject(pooled);
		Assert.Same(pooled, ResourceManager.loadAndInstantiateGameObject("TestBullet"));
		Frames.Step(0.3f);
		Assert.Equal(1, Used("TestBullet"));
		Frames.Step(0.3f);
		Assert.Equal(0, Used("TestBullet"));
		Texture2D tex = ResourceManager.loadTexture("Textures/Gui/skin");
		Assert.NotNull(tex);
		// The second load returns the same cached texture instance, and a missing path gives null.
		Assert.Same(tex, ResourceManager.loadTexture("Textures/Gui/skin"));
		Assert.Null(ResourceManager.loadTexture("Textures/none"));
	}
}
