// Tests of the framework rules the game rests on that need no boot: the state machine, the ID map,
// the JSON parameters (through MiniJSON) and the XML table import.
using System.Collections.Generic;
using Xunit;

public class FrameworkTests
{
	enum Id { A, B }

	/// <summary>
	/// Writes its enters and exits into the list the FSM was initialized with, which it reads
	/// through GetThis. Interrupt returns its parameter plus one, so a test can tell that the
	/// current state answered.
	/// </summary>
	class RecordingState : EL_FSMState<Id, List<string>>
	{
		public override void Enter() { GetThis().Add("enter " + GetID()); }
		public override void Exit() { GetThis().Add("exit " + GetID()); }
		public override int Interrupt(int iParameter) { return iParameter + 1; }
	}

	class Table
	{
		public Stage[] List;
		public string Name;
	}

	/// <summary>
	/// A map value whose key is its ID field.
	/// </summary>
	class Row : EL_IDMapValue<int>
	{
		public int ID;
		public int GetID() { return ID; }
	}

	[Fact]
	public void FsmChangesOnUpdateKeepsPreviousAndInterruptsCurrent()
	{
		List<string> log = new List<string>();
		EL_FSM<Id, List<string>> fsm = new EL_FSM<Id, List<string>>().Initialize(log);
		fsm.AddState(Id.A, new RecordingState());
		fsm.AddState(Id.B, new RecordingState());
		// With no current state, Interrupt gives 0 and does not reach any state.
		Assert.Equal(0, fsm.Interrupt(5));

		Assert.True(fsm.ChangeState(Id.A));
		// ChangeState only queues the change: it returns true, but no Enter runs until Update.
		Assert.Empty(log);
		fsm.Update();
		Assert.Equal(Id.A, fsm.GetCurrentState());
		// Asking for the state that is already current is refused.
		Assert.False(fsm.ChangeState(Id.A));
		Assert.Equal(6, fsm.Interrupt(5));

		fsm.ChangeState(Id.B);
		fsm.Update();
		Assert.Equal(Id.B, fsm.GetCurrentState());
		Assert.Equal(Id.A, fsm.GetPreviousState());
		Assert.Equal(new[] { "enter A", "exit A", "enter B" }, log);

		// The true argument forces a change to the current state, which runs its Exit and then its
		// Enter again.
		Assert.True(fsm.ChangeState(Id.B, true));
		fsm.Update();
		Assert.Equal(new[] { "enter A", "exit A", "enter B", "exit B", "enter B" }, log);
	}

	[Fact]
	public void IdMapFindsByIdAndRefusesTheInvalidAndRepeatedIds()
	{
		Row[] rows = { new Row { ID = 3 }, new Row { ID = 0 }, new Row { ID = 5 }, new Row { ID = 3 } };
		EL_IDMap<int, Row> map = new EL_IDMap<int, Row>(rows, 0);

		// IDs 3, 0, 5, 3: 0 is the invalid ID given to the constructor and the second 3 repeats,
		// so only 2 entries remain, and the first 3 is the one kept.
		Assert.Equal(2, map.Count);
		Assert.Same(rows[0], map.Get(3));
		Assert.Same(rows[2], map[5]);
		Assert.False(map.ContainsKey(0));
		Assert.Null(map.Get(7));
	}

	[Fact]
	public void JsonParametersReadThroughMiniJson()
	{
		EL_JSONParameters parameters = new EL_JSONParameters();
		// Score is beyond int's range, which is why it is read with GetLong.
		parameters.SetParameters("{\"result\":true,\"Rank\":12,\"Score\":3000000000,\"name\":\"me\"}");

		Assert.True(parameters.Is("Rank"));
		// Keys are case-sensitive.
		Assert.False(parameters.Is("rank"));
		Assert.True(parameters.GetBool("result"));
		Assert.Equal(12, parameters.GetInt("Rank"));
		Assert.Equal(3000000000L, parameters.GetLong("Score"));
		Assert.Equal("me", parameters.GetString("name"));
	}

	[Fact]
	public void XmlImportFillsTheFieldsNamedByTheRootsChildren()
	{
		Table table = new Table();
		EL_XMLImportUtility.Import(table,
			"<?xml version=\"1.0\"?><Stages><Name>surf</Name><Unknown>1</Unknown><List>"
			+ "<Stage><ID>3</ID><WaveHeight>1.5</WaveHeight>"
			+ "<WaveSpeeds><WaveSpeed><Seconds>10</Seconds><Speed>2</Speed></WaveSpeed></WaveSpeeds></Stage>"
			+ "<Stage><ID>4</ID><IsShark>true</IsShark></Stage>"
			+ "</List></Stages>");

		// The <Unknown> element matches no field of Table and is skipped without stopping the
		// import.
		Assert.Equal("surf", table.Name);
		Assert.Equal(2, table.List.Length);
		Assert.Equal(3, table.List[0].GetID());
		Assert.Equal(1.5f, table.List[0].WaveHeight);
		Assert.Equal(2.0f, table.List[0].WaveSpeeds[0].Speed);
		Assert.True(table.List[1].IsShark);
	}
}
