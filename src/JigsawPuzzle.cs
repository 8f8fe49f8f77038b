using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A jigsaw: its pieces are dragged through the dragger and lock when dropped near their place or
/// a placed neighbour; all in their place completes it. A piece with an item comes into play when
/// that item is used on the board. The layout is kept in a state string, a word a piece: x out of
/// play, p loose, else the index of the piece its cluster in place hangs on.
/// </summary>
[AddComponentMenu("Activity/Jigsaw/Puzzle")]
public class JigsawPuzzle : Puzzle
{
	private const float kPieceDepth = 1f;

	public GameObject m_finalPieceParent;
	public float m_loosePieceZ;
	public JigsawPiece[] m_pieces;
	public JigsawPieceDragger m_dragger;
	public StateString m_state;
	public AudioClip[] m_placementSounds;

	/// <summary>
	/// Playable once every piece is in play, until all are in their place.
	/// </summary>
	public override bool CanBeActive
	{
		get { return AllPieces(false) && !AllPieces(true); }
	}

	/// <summary>
	/// Takes hold of a piece's cluster: it goes on top and follows the input with the dragger.
	/// </summary>
	public void Drag(JigsawPiece piece, Vector2 position)
	{
		JigsawPiece root = piece.ClusterRoot;
		root.Timestamp = Time.time;
		SortPieces();
		m_dragger.transform.position = new Vector3(position.x, position.y, root.transform.position.z);
		root.transform.parent = m_dragger.transform;
		m_dragger.SendMessage("OnInputDown", position);
	}

	/// <summary>
	/// Lays the clusters in play one behind another: those in their place at the back, then the
	/// loose ones, the last moved in front.
	/// </summary>
	public void SortPieces()
	{
		List<JigsawPiece> roots = new List<JigsawPiece>();
		foreach (JigsawPiece piece in m_pieces)
		{
			if (piece.Placed && piece.ClusterRoot == piece)
			{
				roots.Add(piece);
			}
		}

		roots.Sort(delegate(JigsawPiece a, JigsawPiece b)
		{
			if (a.AbsoluteInPlace != b.AbsoluteInPlace)
			{
				return a.AbsoluteInPlace ? -1 : 1;
			}

			return a.Timestamp.CompareTo(b.Timestamp);
		});
		for (int i = 0; i < roots.Count; i++)
		{
			Vector3 position = roots[i].transform.position;
			roots[i].transform.position = new Vector3(position.x, position.y, m_loosePieceZ - i * kPieceDepth);
		}
	}

	public void CorrectPlacementSFX()
	{
		AudioManager.PlaySFX(m_placementSounds);
	}

	/// <summary>
	/// Saves the layout; with every piece in its place the puzzle completes, once.
	/// </summary>
	public void CheckCompleted()
	{
		SaveState();
		if (Active && AllPieces(true))
		{
			StartCoroutine(OnCompleted());
		}
	}

	public void SaveState()
	{
		string[] words = new string[m_pieces.Length];
		for (int i = 0; i < m_pieces.Length; i++)
		{
			JigsawPiece piece = m_pieces[i];
			words[i] = !piece.Placed ? "x" : (piece.AbsoluteInPlace ? piece.ClusterRoot.Index.ToString() : "p");
		}

		m_state.Value = string.Join(" ", words);
	}

	/// <summary>
	/// The board clicked with an item selected: the pieces of that item held and not in play yet
	/// come into play where they lie, each counted in its consumed count.
	/// </summary>
	public void OnInputDown(Vector2 position)
	{
		InventoryItem item = InventoryDisplay.CurrentlySelectedItem;
		foreach (JigsawPiece piece in m_pieces)
		{
			if (item != null && piece.m_item == item && !piece.Placed && piece.m_itemConsumedCountVar.Value < item.Quantity)
			{
				piece.m_itemConsumedCountVar.Value++;
				piece.Placed = true;
				InventoryDisplay.UsedSelectedItem = true;
			}
		}

		SaveState();
		if (CanBeActive)
		{
			Active = true;
		}
	}

	/// <summary>
	/// The loose clusters fly to their places, then it completes.
	/// </summary>
	public override void Skip()
	{
		StartCoroutine(_Skip());
	}

	private IEnumerator _Skip()
	{
		Coroutine flight = null;
		foreach (JigsawPiece piece in m_pieces)
		{
			if (piece.ClusterRoot == piece && !piece.AbsoluteInPlace)
			{
				flight = piece.FlyToGoalPoint();
			}
		}

		yield return flight;
		base.Skip();
	}

	/// <summary>
	/// Every piece in play and, if inPlace, in its place.
	/// </summary>
	private bool AllPieces(bool inPlace)
	{
		foreach (JigsawPiece piece in m_pieces)
		{
			if (!piece.Placed || (inPlace && !piece.AbsoluteInPlace))
			{
				return false;
			}
		}

		return true;
	}

	#region Unity

	protected override void Awake()
	{
		base.Awake();
		m_dragger.ParentPuzzle = this;
		for (int i = 0; i < m_pieces.Length; i++)
		{
			m_pieces[i].ParentPuzzle = this;
			m_pieces[i].Index = i;
			m_pieces[i].FloatingAssembly = true;
			m_pieces[i].AbsoluteAssembly = true;
		}
	}

	/// <summary>
	/// Lays the pieces out as saved (a piece without a word is in play unless it has an item) and
	/// is active if playable.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		string[] words = m_state.Value.Split(' ');
		for (int i = 0; i < m_pieces.Length; i++)
		{
			string word = i < words.Length && words[i] != string.Empty ? words[i] : (m_pieces[i].m_item ? "x" : "p");
			m_pieces[i].Placed = word != "x";
			int root;
			if (int.TryParse(word, out root))
			{
				m_pieces[i].LockTo(m_pieces[root]);
			}
		}

		SortPieces();
		if (CanBeActive)
		{
			Active = true;
		}
	}

	#endregion
}
