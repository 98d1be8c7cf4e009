// The game's rules through its real classes as the game scene joins them: ScoreManager's scoring, combo and
// pass mark; LevelData's connected groups, falling (stones, clouds, directions) and gap closing.
using System.Collections;
using Player;
using UnityEngine;
using Xunit;

public class RulesTests
{
	static bool Shown(LevelData d, int i, int j) { return d.m_board[i, j].renderer.enabled; }

	static ItemType[] Column(LevelData d, int i)
	{
		ItemType[] types = new ItemType[GameDefines.MAX_Y];
		for (int j = 0; j < types.Length; j++) types[j] = d.m_pieces[i, j].type;
		return types;
	}

	static void Hide(LevelData d, params int[] cells)
	{
		ArrayList objs = new ArrayList();
		for (int k = 0; k < cells.Length; k += 2) objs.Add(d.m_board[cells[k], cells[k + 1]]);
		d.hidePieces(objs);
	}

	[Fact]
	public void GroupsScoreTenAStarAndEachComboStepAddsAQuarter()
	{
		ScoreManager s = Play.Game(1).getScoreManager();
		Assert.Equal(20, s.submitNumberOfPiecesErased(2));
		Assert.Equal(0, s.getCurrentCombo());
		Assert.Equal(30, s.submitNumberOfPiecesErased(3));
		Assert.Equal(50, s.submitNumberOfPiecesErased(4));
		Assert.Equal(60, s.submitNumberOfPiecesErased(4));
		Assert.Equal(3, s.getCurrentCombo());
		// a group under three ends the combo
		Assert.Equal(20, s.submitNumberOfPiecesErased(2));
		Assert.Equal(0, s.getCurrentCombo());
		Assert.Equal(3, s.getMaxCombo());
		Assert.Equal(10, s.submitNumberOfCloudErased(1));
		Assert.Equal(10, s.submitNumberOfStonesBroken(1));
		Assert.Equal(200, s.getCurrentScore());
		Assert.Equal(15, s.getStarSaved());
		Assert.Equal(4, s.getRoundMaxPieceHit());
	}

	// On easy the first round's mark is a thirtieth of the way from the mode's first mark to its second.
	[Theory, InlineData(2, 670)]
	public void RoundPassesAtTheModesMarkOnce(int mode, int mark)
	{
		ScoreManager s = Play.Game(mode).getScoreManager();
		while (s.getRoundScore() + 20 < mark) s.submitNumberOfPiecesErased(2);
		Assert.False(s.isRoundPassed());
		Assert.Equal((float)s.getRoundScore() / mark, s.getRoundPassPercentage());
		s.submitNumberOfPiecesErased(2);
		Assert.True(s.isRoundPassed());
		Assert.Equal(1f, s.getRoundPassPercentage());
		Commands.Wait(0.1f);
		Assert.NotNull(Commands.Find("pass(Clone)"));
		// the next round starts from nothing, with a higher mark, while the score carries on
		int total = s.getCurrentScore();
		s.newRound();
		Assert.False(s.isRoundPassed());
		s.submitNumberOfPiecesErased(2);
		Assert.True(20f / mark > s.getRoundPassPercentage());
		Assert.Equal(total + 20, s.getCurrentScore());
	}

	[Fact]
	public void ConnectedGroupIsTheTouchingStarsOfOneColour()
	{
		LevelData d = Play.Game(1).GetComponent<LevelData>();
		for (int i = 0; i < GameDefines.MAX_X; i++)
			for (int j = 0; j < GameDefines.MAX_Y; j++)
				d.m_pieces[i, j].type = i == 3 || (i == 5 && j == 5) ? ItemType.greenType : ItemType.blueType;
		Assert.Equal(9, d.getConnectedPiecesNormal(3, 4).Count);
		Assert.Equal(3 * 9, d.getConnectedPiecesNormal(0, 0).Count);
		Assert.Equal(4 * 9 - 1, d.getConnectedPiecesNormal(7, 8).Count);
		Assert.False(d.hasConnectedPiece(5, 5));
		Assert.True(d.hasConnectedPiece(4, 5));
		// the search leaves the types as they were
		Assert.Equal(ItemType.greenType, d.m_pieces[3, 4].type);
		Assert.Equal(ItemType.blueType, d.m_pieces[0, 0].type);
		// a stone is in no group
		d.m_pieces[0, 0].type = ItemType.stoneType;
		Assert.False(d.hasConnectedPiece(0, 0));
	}

	[Fact]
	public void PiecesFallIntoGapsButStonesAndCloudsHoldTheirPlace()
	{
		LevelData d = Play.Game(1).GetComponent<LevelData>();
		ItemType[] plain = Column(d, 1), stoned = Column(d, 4), clouded = Column(d, 6);
		d.m_pieces[4, 3].type = ItemType.stoneType;
		d.m_pieces[6, 4].type = ItemType.cloudType;
		Hide(d, 1, 1, 1, 2, 4, 1, 4, 5, 6, 1, 6, 5, 6, 7);
		d.calculatePiecesFalling(SM_Direction.DirDown);
		// the pieces above the gaps move down two rows
		for (int j = 0; j < 7; j++) Assert.Equal(plain[j < 1 ? j : j + 2], d.m_pieces[1, j].type);
		Assert.False(Shown(d, 1, 7) || Shown(d, 1, 8));
		// a stone splits its column: each part falls on its own side
		Assert.Equal(ItemType.stoneType, d.m_pieces[4, 3].type);
		Assert.Equal(stoned[2], d.m_pieces[4, 1].type);
		Assert.False(Shown(d, 4, 2) || Shown(d, 4, 8));
		Assert.Equal(stoned[8], d.m_pieces[4, 7].type);
		// below a cloud pieces fall, above it they settle away from it; the cloud stays
		Assert.Equal(ItemType.cloudType, d.m_pieces[6, 4].type);
		Assert.Equal(clouded[3], d.m_pieces[6, 2].type);
		Assert.False(Shown(d, 6, 3) || Shown(d, 6, 5) || Shown(d, 6, 6));
		Assert.Equal(clouded[6], d.m_pieces[6, 7].type);
		Assert.Equal(clouded[8], d.m_pieces[6, 8].type);
	}

	[Fact]
	public void TiltedPiecesFallSideways()
	{
		LevelData d = Play.Game(1).GetComponent<LevelData>();
		ItemType[] row = new ItemType[GameDefines.MAX_X];
		for (int i = 0; i < row.Length; i++) row[i] = d.m_pieces[i, 2].type;
		Hide(d, 2, 2);
		d.calculatePiecesFalling(SM_Direction.DirRight);
		Assert.False(Shown(d, 0, 2));
		for (int i = 1; i < row.Length; i++) Assert.Equal(row[i < 3 ? i - 1 : i], d.m_pieces[i, 2].type);
	}

	[Theory, InlineData(0), InlineData(1)]
	public void EmptyColumnClosesUpOnlyInTheClassicalMode(int mode)
	{
		LevelData d = Play.Game(mode).GetComponent<LevelData>();
		ItemType[][] columns = new ItemType[GameDefines.MAX_X][];
		for (int i = 0; i < columns.Length; i++) columns[i] = Column(d, i);
		for (int j = 0; j < GameDefines.MAX_Y; j++) Hide(d, 5, j);
		d.calculatePiecesFalling(SM_Direction.DirDown);
		d.setNeedHandleGap();
		Assert.Equal(mode == 1, d.fillGapsInBottom());
		// the columns left of the gap move over by one, leaving the gap at the left edge
		int moved = mode == 1 ? 1 : 0;
		Assert.False(Shown(d, 5 - 5 * moved, 0));
		for (int i = 0; i < columns.Length; i++)
			if (i != 5)
				Assert.Equal(columns[i], Column(d, i < 5 ? i + moved : i));
		// once done, it waits for the next fall
		Assert.False(d.fillGapsInBottom());
	}
}
