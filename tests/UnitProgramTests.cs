/*
 * Tests PGModule energy handling and PGScriptProcessor chaining directly. A Recorder actuator
 * collects the energies, so the order and intensity along a chain can be checked.
 */
using System.Collections.Generic;
using Xunit;

public class UnitProgramTests {
	/// <summary>
	/// Appends everything it is operated with to a list shared by all nodes, so one list holds
	/// every module's output in call order.
	/// </summary>
	class Recorder : PGActuator {
		public List<PGEnergy> got;
		public Recorder(List<PGEnergy> _got) { got = _got; }
		public override void operate(PGEnergy en) { got.Add(en); }
	}

	// A module that fills itself to 30 whatever it is fed.
	class Source : PGModule {
		public Source() : base(0) { }
		public override void energyIn(PGEnergy energy) { energyStorage = 30; }
	}

	public UnitProgramTests() {
		UnityEngine.Frames.Reset();
	}

	[Fact]
	public void AStoreOf30GivesTenEachWayAndKeepsTen() {
		// From a store of 30, deploy and out each take 10 and 10 stays stored, with nothing
		// counted as consumed.
		PGModule m = new PGModule(4);
		m.energyIn(new PGEnergy(PGEnergyType.blast, 30));

		PGEnergy deploy = m.getDeployEnergy();
		PGEnergy outE = m.getOutEnergy();
		m.calculateEnergyBalance();

		Assert.Equal(10f, deploy.intensity);
		Assert.Equal(10f, outE.intensity);
		Assert.Equal(PGEnergyType.blast, outE.energyType);
		Assert.Equal(10f, m.energyStorage);
		Assert.Equal(0f, m.energyConsumed);
	}

	[Fact]
	public void PlugsAndStoreLimitTheEnergy() {
		PGModule m = new PGModule(4);
		m.energyIn(new PGEnergy(PGEnergyType.pure, 10));
		Assert.Equal(3f, m.energyStorage, 4);
		m.energyIn(new PGEnergy(PGEnergyType.blast, 500));
		Assert.Equal(100f, m.energyStorage);

		// With a heal plug of .5, the expected figures are 2 delivered as heal against 4 consumed.
		m.deployPlug = new PGPlug(PGEnergyType.heal, .5f);
		m.energyIn(new PGEnergy(PGEnergyType.blast, 8));
		PGEnergy deploy = m.getDeployEnergy();
		Assert.Equal(PGEnergyType.heal, deploy.energyType);
		Assert.Equal(2f, deploy.intensity);
		Assert.Equal(4f, m.energyConsumed);
	}

	[Fact]
	public void AScriptPassesEachModulesOutputToTheNext() {
		List<PGEnergy> got = new List<PGEnergy>();
		PGScriptProcessor p = new PGScriptProcessor(0);
		p.addScriptNode(new Source(), new Recorder(got));
		p.addScriptNode(new PGModule(4), new Recorder(got));
		p.addScriptNode(new PGModule(4), new Recorder(got));

		p.processScript();

		// processScript links each node to the following node's module. The recorded intensities
		// halve along the chain, and only the source keeps stored energy.
		Assert.Same(p.nodes[1].module, p.nodes[0].nextModule);
		Assert.Same(p.nodes[2].module, p.nodes[1].nextModule);
		Assert.Null(p.nodes[2].nextModule);
		Assert.Equal(new[] { 10f, 5f, 2.5f }, got.ConvertAll(e => e.intensity));
		Assert.Equal(new[] { 10f, 0f, 0f }, p.nodes.ConvertAll(n => n.module.energyStorage));
	}
}
