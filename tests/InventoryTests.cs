/*
 * Tests that build HUD scenes through EngineHost, drive them with simulated mouse moves, clicks,
 * drags and timed frame runs, and assert on inventory, pick-up, journal and puppet-box state. Item
 * makes items whose bar presence follows a "Found" flag and whose use sets a "Used" flag. BuildBar
 * must run before any test reads m_bar or m_tab, and Shown reads slots by their "Icon N" object
 * names. PlayIntoBook registers the start scene before clicking Play, and Hint charges and presses
 * the skip button, which the journal and puppet-box tests use to check that a hint closes them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The inventory bar, picking items up and using them, the journal and the puppet box, built as a
/// game scene's HUD holds them (one world unit a pixel).
/// </summary>
public class InventoryTests : GameTest
{
	/// <summary>
	/// Set by BuildBar, together with m_tab; both stay null in a test that has not called it.
	/// </summary>
	private InventoryDisplay m_bar;
	private InventoryTab m_tab;

	/// <summary>
	/// Each item's assets are named from its name: icon name+"Icon", one enabler name+"Found", one
	/// disabler name+"Used". Tests set m_enablers[0] to make the item available and read
	/// m_disablers[0] to see whether it was used.
	/// </summary>
	private static InventoryItem Item(string name)
	{
		InventoryItem item = Asset<InventoryItem>(name);
		item.m_name = name;
		item.m_icon = Asset<SpriteUV>(name + "Icon");
		item.m_enablers = new StateBool[] { Asset<StateBool>(name + "Found") };
		item.m_disablers = new StateBool[] { Asset<StateBool>(name + "Used") };
		return item;
	}

	/// <summary>
	/// Slot centres are 100 units apart on the row y = -330, so Slot(0) = (-100, -330, 0) and
	/// Slot(2) = (100, -330, 0).
	/// </summary>
	private static Vector3 Slot(int slot)
	{
		return new Vector3(-100f + 100f * slot, -330f, 0f);
	}

	/// <summary>
	/// Returns the asset name of the item in that slot's icon, or null when the slot is empty.
	/// </summary>
	private static string Shown(int slot)
	{
		InventoryItem item = GameObject.Find("Icon " + slot).GetComponent<InventoryDisplayItem>().Item;
		return item != null ? item.name : null;
	}

	/// <summary>
	/// The HUD: the bar of three slots (a button with its item's icon in front), the selected
	/// item's picture and the tooltip.
	/// </summary>
	private void BuildBar(params InventoryItem[] items)
	{
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			new GameObject("HUD", typeof(GameGUIManager));
			// Slot(0) is passed as the bar's position, with three slots; the items are listed in
			// the order the bar shows them.
			m_bar = MakeInventoryBar(Slot(0), 3, items);
		});
		EngineHost.RunSeconds(0.1f);
		// The tab is looked up only after 0.1 s of running the built scene.
		m_tab = GameObject.Find("Tab").GetComponent<InventoryTab>();
	}

	[Fact]
	public void ASelectedItemFollowsTheInputAndIsUsedOnlyOnAHotspotThatWantsIt()
	{
		InventoryItem key = Item("Key");
		InventoryItem gem = Item("Gem");
		InventoryItem rope = Item("Rope");
		BuildBar(key, gem, rope);
		ActionQueue opened = Queue("Door Opens", 1f);
		MultiItemHotspot door = Box("Door", new Vector3(0f, 100f, 0f), 100f).AddComponent<MultiItemHotspot>();
		door.m_inventoryItems = new InventoryItem[] { key, gem };
		door.m_onAllItemsUsedActionQueue = opened;
		GameObject lockHole = Box("Lock", new Vector3(0f, 100f, -1f), 30f, door.transform);
		lockHole.AddComponent<ItemCatcher>();
		// The enablers are set as key, rope, gem, yet the bar shows Key, Gem, Rope: slot order
		// follows the array given to BuildBar, not the order the items were found.
		key.m_enablers[0].Value = true;
		rope.m_enablers[0].Value = true;
		gem.m_enablers[0].Value = true;
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(new string[] { "Key", "Gem", "Rope" }, new string[] { Shown(0), Shown(1), Shown(2) });
		// Only the ItemCatcher was added to the lock, and the lock is asserted to sit on the
		// ignore layer.
		Assert.Equal(Layer.kIgnore, lockHole.layer);

		MoveMouseTo(Slot(2), 0.2f);
		// Hovering a filled slot for 0.2 s shows that item's name as the tooltip.
		Assert.Equal("Rope", m_tab.m_tooltipTextMesh.Text);
		EngineHost.ClickWorld(Slot(2));
		MoveMouseTo(new Vector3(40f, 100f, 0f), 0.2f);
		Assert.Same(rope, InventoryDisplay.CurrentlySelectedItem);
		Assert.Same(rope.m_icon, m_bar.m_selectedItem.GetSpriteUV());
		// The selected picture tracks the input in x and y but is drawn at z -10: the mouse at
		// (40, 100) gives (40, 100, -10).
		Assert.Equal(new Vector3(40f, 100f, -10f), m_bar.m_selectedItem.transform.position);
		// While an item is held, the tooltip text empties and its backing fades to alpha 0.
		Assert.Equal(string.Empty, m_tab.m_tooltipTextMesh.Text);
		Assert.Equal(0f, m_tab.m_tooltipBacking.renderer.material.color.a);

		// The door does not want the rope: it stays selected and unused.
		EngineHost.ClickWorld(new Vector3(40f, 100f, 0f));
		EngineHost.ClickWorld(new Vector3(0f, 100f, 0f));
		EngineHost.RunSeconds(0.1f);
		Assert.Same(rope, InventoryDisplay.CurrentlySelectedItem);
		Assert.False(rope.m_disablers[0].Value);

		// The key, clicked on the door, is used and leaves the bar; the door waits for the gem.
		EngineHost.ClickWorld(Slot(0));
		Assert.Same(key, InventoryDisplay.CurrentlySelectedItem);
		// This single click uses the key. The remaining items shift left, so the bar reads Gem,
		// Rope, empty.
		EngineHost.ClickWorld(new Vector3(40f, 100f, 0f));
		EngineHost.RunSeconds(0.1f);
		Assert.True(key.m_disablers[0].Value);
		Assert.Null(InventoryDisplay.CurrentlySelectedItem);
		Assert.Equal(new string[] { "Gem", "Rope", null }, new string[] { Shown(0), Shown(1), Shown(2) });
		// The door's queue waits until every item in m_inventoryItems (key and gem) has been used.
		Assert.False(Plays(opened));

		// Dragged out of the bar and dropped on nothing, the gem goes back; on the lock it is used.
		EngineHost.DragWorld(Slot(0), new Vector3(300f, 100f, 0f), 4);
		EngineHost.RunSeconds(0.1f);
		Assert.Null(InventoryDisplay.CurrentlySelectedItem);
		Assert.False(gem.m_disablers[0].Value);
		// This drag ends on the door and lock at (0, 100) rather than at (300, 100). After 0.5 s
		// the gem is used, the door's queue plays and its collider is disabled.
		EngineHost.DragWorld(Slot(0), new Vector3(0f, 100f, 0f), 4);
		EngineHost.RunSeconds(0.5f);
		Assert.True(gem.m_disablers[0].Value);
		Assert.True(Plays(opened));
		Assert.False(door.collider.enabled);

		// A click on its slot puts the selected item back; an empty slot selects nothing.
		EngineHost.ClickWorld(Slot(0));
		// With the gem gone, slot 0 holds the rope. The first click picks it up and the second
		// click on the same slot puts it back. Slot 2 is now empty, so clicking it selects
		// nothing.
		Assert.Same(rope, InventoryDisplay.CurrentlySelectedItem);
		EngineHost.ClickWorld(Slot(0));
		Assert.Null(InventoryDisplay.CurrentlySelectedItem);
		EngineHost.ClickWorld(Slot(2));
		Assert.Null(InventoryDisplay.CurrentlySelectedItem);
		NoErrors();
	}

	[Fact]
	public void TheBarComesUpWhenHoveredAndGoesDownWhenTheInputLeavesItButNotDuringADrag()
	{
		// The bar is built first, and a second BuildScene adds the auto-hide to the existing bar:
		// shown at y 0, hidden at y -100, with a hover strip at y -374.
		BuildBar(Item("Key"));
		InventoryAutoHide autoHide = null;
		EngineHost.BuildScene(delegate
		{
			autoHide = m_bar.gameObject.AddComponent<InventoryAutoHide>();
			autoHide.inventoryDisplayedPosition = Vector3.zero;
			autoHide.inventoryHiddenPosition = new Vector3(0f, -100f, 0f);
			autoHide.autoHideHoverOverSprite = Box("Hover Strip", new Vector3(0f, -374f, 0f), 20f).AddComponent<Sprite>();
			autoHide.MouseYHoverTop = -250f;
			autoHide.m_animations = new SpriteAnimation[0];
		});
		MoveMouseTo(new Vector3(0f, -330f, 0f), 1f);
		// The input at y -330, over the slots but not the strip, leaves the bar hidden after 1 s.
		Assert.Equal(new Vector3(0f, -100f, 0f), m_bar.transform.position);

		MoveMouseTo(new Vector3(0f, -374f, 0f), 1.5f);
		Assert.Equal(Vector3.zero, m_bar.transform.position);
		MoveMouseTo(new Vector3(0f, 100f, 0f), 0.3f);
		// 0.3 s after the input goes above MouseYHoverTop (-250) the bar is still up. After 1.5 s
		// more it is down, so hiding lags leaving.
		Assert.Equal(Vector3.zero, m_bar.transform.position);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(new Vector3(0f, -100f, 0f), m_bar.transform.position);

		// Held down, a drag out of the bar keeps it up until the release.
		MoveMouseTo(new Vector3(0f, -374f, 0f), 1.5f);
		MoveMouseTo(new Vector3(0f, -300f, 0f), 0f);
		EngineHost.PressMouse(0);
		EngineHost.RunSeconds(0.1f);
		// With the button held since the press at y -300, moving out for 1.5 s does not hide the
		// bar. It goes down only within 2 s of the release.
		MoveMouseTo(new Vector3(0f, 100f, 0f), 1.5f);
		Assert.Equal(Vector3.zero, m_bar.transform.position);
		EngineHost.ReleaseMouse(0);
		EngineHost.RunSeconds(2f);
		Assert.Equal(new Vector3(0f, -100f, 0f), m_bar.transform.position);
	}

	/// <summary>
	/// The pick-up presentation over the HUD (a full-screen catcher of the collecting click) and the
	/// journal button the items without an inventory item fly to.
	/// </summary>
	private ItemPresentation BuildPresentation()
	{
		ItemPresentation presentation = null;
		EngineHost.BuildScene(delegate
		{
			presentation = MakePresentation();
			// The journal button sits at (450, -330), the same place PlayIntoBook uses, with an
			// attract rate of 800.
			Box("Journal", new Vector3(450f, -330f, 0f), 80f).AddComponent<BookButton>().m_attractRate = 800f;
		});
		return presentation;
	}

	[Fact]
	public void APickedUpItemIsPresentedThenFliesIntoTheBarOrWithoutAnItemIntoTheJournal()
	{
		InventoryItem key = Item("Key");
		// Only the key gets a large icon, and the presentation is asserted to show that icon.
		key.m_largeIcon = Asset<SpriteUV>("KeyLarge");
		InventoryItem ring = Item("Ring");
		InventoryItem gem = Item("Gem");
		BuildBar(key, ring, gem);
		ItemPresentation presentation = BuildPresentation();

		// A chest gives the key, then the ring, which stays out of the bar until its own turn.
		GetItem(GetItem(MakeQueue("Chest"), key, key.m_enablers[0]), ring, ring.m_enablers[0]).StartActionQueue();
		EngineHost.RunSeconds(0.8f);
		Assert.True(key.m_enablers[0].Value);
		Assert.True(ring.m_enablers[0].Value);
		Assert.True(presentation.s_window.active);
		Assert.Same(key.m_largeIcon, presentation.s_activeItem.GetComponent<Sprite>().GetSpriteUV());
		Assert.Equal("Key", presentation.s_itemName.GetComponent<PixelCorrectSpriteText>().Text);
		// After 0.8 s both enablers are set, but only the key is presented and slot 0 is still
		// empty. An item reaches the bar only after its presentation is collected.
		Assert.Null(Shown(0));

		// A click anywhere on the full-screen catcher collects the key. A pickup actor flies for
		// under 1 s, then the key fills slot 0 and the ring is presented next.
		EngineHost.ClickWorld(new Vector3(-300f, 200f, 0f));
		Assert.NotNull(GameObject.Find("Inventory Pickup Actor"));
		Assert.Null(Shown(0));
		EngineHost.RunSeconds(1f);
		Assert.Null(GameObject.Find("Inventory Pickup Actor"));
		Assert.Equal("Key", Shown(0));
		Assert.Null(Shown(1));
		Assert.Equal("Ring", presentation.s_itemName.GetComponent<PixelCorrectSpriteText>().Text);
		// Runs 30 fps frames until the window's closing animation starts, capped at 300 frames (10
		// s). This way the gem is given while the window closes.
		for (int frame = 0; !presentation.s_window.animation.isPlaying && frame < 300; frame++)
		{
			EngineHost.RunFrames(1, 1f / 30f);
		}

		// Got while the window closes, the gem is presented after it. Its variable is not its
		// enabler, which is reported; unclicked, it goes after 2 s, but its own enabler is not set.
		GetItem(MakeQueue("Gem"), gem, Asset<StateBool>("CoinFound")).StartActionQueue();
		EngineHost.RunSeconds(1.5f);
		// By 1.5 s the ring, left unclicked, has gone on into slot 1.
		Assert.Equal("Ring", Shown(1));
		Assert.Contains("Error: Variable CoinFound is not an enabler for Gem", EngineHost.Log);
		Assert.Equal("Gem", presentation.s_itemName.GetComponent<PixelCorrectSpriteText>().Text);
		EngineHost.RunSeconds(3f);
		Assert.False(presentation.s_window.active);
		Assert.False(ItemPresentation.IsRunning());
		// The gem never reaches slot 2 because its own enabler "GemFound" was never set.
		Assert.Null(Shown(2));

		// Without an item the picture flies into the journal button, from the scene or from the
		// presentation.
		StateBool letter = Asset<StateBool>("LetterFound");
		// With a null item, the flag is set at once and a "Journal Pickup Actor" flies to the
		// journal button, gone within 1.5 s.
		GetItem(MakeQueue("Letter"), null, letter).StartActionQueue();
		EngineHost.RunSeconds(0.1f);
		Assert.True(letter.Value);
		Assert.NotNull(GameObject.Find("Journal Pickup Actor"));
		EngineHost.RunSeconds(1.5f);
		Assert.Null(GameObject.Find("Journal Pickup Actor"));
		// Shown directly through the presentation, the note's actor appears only by 2.7 s, after
		// the unclicked window has gone.
		ItemPresentation.DisplayItem(null, Asset<StateBool>("NoteFound"));
		EngineHost.RunSeconds(2.7f);
		Assert.NotNull(GameObject.Find("Journal Pickup Actor"));
		EngineHost.RunSeconds(1f);
		Assert.False(ItemPresentation.IsRunning());
	}

	/// <summary>
	/// The hint (skip) button pressed in a puzzle whose skip has charged.
	/// </summary>
	private static void Hint()
	{
		new GameObject("Hints").AddComponent<HintStatus>();
		StarLockPuzzle puzzle = new GameObject("Puzzle").AddComponent<StarLockPuzzle>();
		// The 0.1 s run lets the new HintStatus and puzzle start before the puzzle is activated
		// and its hint fill is set to full (1).
		EngineHost.RunSeconds(0.1f);
		puzzle.Active = true;
		puzzle.HintFillFactor = 1f;
		// PressedHintButton must report true. The 0.5 s that follows lets the skip act on open
		// screens such as the book or the puppet box.
		Assert.True(HintStatus.PressedHintButton());
		EngineHost.RunSeconds(0.5f);
	}

	private static JournalPageData Page(string name, StateBool var, int order)
	{
		JournalPageData page = new JournalPageData();
		page.m_prefab = new GameObject(name + " Page", typeof(MeshRenderer));
		// The text key is the page's name. The tests expect the shown SpriteText to read that
		// name.
		JournalText text = page.m_prefab.AddComponent<JournalText>();
		text.m_textKey = name;
		text.m_textDisplay = page.m_prefab.AddComponent<SpriteText>();
		// Intro gets no variable, and the tests reach it without setting any.
		page.m_var = var;
		page.m_tiebreakOrder = order;
		return page;
	}

	/// <summary>
	/// Plays on into the first game scene, which holds the journal.
	/// </summary>
	private Book PlayIntoBook()
	{
		Book book = null;
		EngineHost.RegisterScene(TitleScene.kStartScene, delegate
		{
			MakeCamera();
			new GameObject("HUD", typeof(GameGUIManager));
			new GameObject("Lockout", typeof(SkippableLockout));
			// The page buttons wake before the book, which hides them at once.
			BookPageButton previous = Box("Previous", new Vector3(-300f, 0f, -1f), 60f).AddComponent<Sprite>().gameObject.AddComponent<BookPageButton>();
			previous.m_prevPage = true;
			BookPageButton next = Box("Next", new Vector3(300f, 0f, -1f), 60f).AddComponent<Sprite>().gameObject.AddComponent<BookPageButton>();
			book = new GameObject("Book").AddComponent<Book>();
			book.m_pageLeftButton = previous;
			book.m_pageRightButton = next;
			// Both page buttons are parented under the book, together with the pages holder and
			// the close button.
			previous.transform.parent = next.transform.parent = book.transform;
			book.m_journalItems = new GameObject("Pages");
			book.m_journalItems.transform.parent = book.transform;
			book.m_journalPageData = new JournalPageData[] { Page("Intro", null, 0), Page("Map", Asset<StateBool>("MapPage"), 1), Page("Letter", Asset<StateBool>("LetterPage"), 2) };
			Box("Close Book", new Vector3(300f, 300f, -1f), 60f, book.transform).AddComponent<CloseBookButton>();
			BookButton button = Box("Journal", new Vector3(450f, -330f, 0f), 80f).AddComponent<BookButton>();
			button.gameObject.AddComponent<Button3D>();
			button.m_newEntryGlow = Picture("Journal Glow", new Vector3(450f, -330f, 1f)).AddComponent<Sprite>();
		});
		Click("MainMenu_PlayButton");
		return book;
	}

	private static string PageShown(Book book)
	{
		Transform pages = book.m_journalItems.transform;
		// Yields a page name only when exactly one page object is under the pages holder,
		// otherwise null.
		return pages.childCount == 1 ? pages.GetChild(0).GetComponent<SpriteText>().Text : null;
	}

	[Fact]
	public void JournalPagesOpenNewestFirstTurnCloseAndKeepTheirOrderWithTheProfile()
	{
		StartWithProfile("Ann");
		Book book = PlayIntoBook();
		GameObject glow = ((BookButton)Object.FindObjectOfType(typeof(BookButton))).m_newEntryGlow.gameObject;
		Assert.False(book.m_journalItems.active);
		// Letter is set before Map. The tests show page order following this sequence (Intro,
		// Letter, Map), not the tiebreak orders (Map 1, Letter 2).
		book.m_journalPageData[2].m_var.Value = true;
		book.m_journalPageData[1].m_var.Value = true;
		EngineHost.RunSeconds(0.1f);
		Assert.True(glow.active);

		EngineHost.ClickWorld(new Vector3(450f, -330f, 0f));
		EngineHost.RunSeconds(0.5f);
		Assert.True(Book.Open);
		Assert.True(InteractTip.Suppressed);
		Assert.False(glow.active);
		// The book opens on the newest page, Map. Two previous-page clicks reach Intro.
		Assert.Equal("Map", PageShown(book));
		EngineHost.ClickWorld(new Vector3(-300f, 0f, 0f));
		EngineHost.ClickWorld(new Vector3(-300f, 0f, 0f));
		EngineHost.RunSeconds(0.1f);
		Assert.Equal("Intro", PageShown(book));
		// On the first page the previous-page button is hidden and lets the click through.
		Assert.Equal(Layer.kIgnore, book.m_pageLeftButton.gameObject.layer);
		EngineHost.ClickWorld(new Vector3(-300f, 0f, 0f));
		Assert.Equal("Intro", PageShown(book));
		// From Intro, next gives Letter, confirming the order Intro, Letter, Map.
		EngineHost.ClickWorld(new Vector3(300f, 0f, 0f));
		EngineHost.RunSeconds(0.1f);
		Assert.Equal("Letter", PageShown(book));
		// The close button at (300, 300) shuts the book and lifts the interact-tip suppression.
		EngineHost.ClickWorld(new Vector3(300f, 300f, 0f));
		EngineHost.RunSeconds(0.5f);
		Assert.False(Book.Open);
		Assert.False(InteractTip.Suppressed);

		SaveAndRestart();
		StartTitle();
		book = PlayIntoBook();
		EngineHost.ClickWorld(new Vector3(450f, -330f, 0f));
		EngineHost.RunSeconds(0.5f);
		// After a save and restart with the same profile, the book again opens on Map, and
		// previous gives Letter, so the order is kept.
		Assert.Equal("Map", PageShown(book));
		EngineHost.ClickWorld(new Vector3(-300f, 0f, 0f));
		EngineHost.RunSeconds(0.1f);
		Assert.Equal("Letter", PageShown(book));
		// A hint pressed while the book is open closes it.
		Hint();
		Assert.False(Book.Open);
	}

	[Fact]
	public void ThePuppetBoxOpensOnceUnlockedShowsANewPuppetOnceAndClosesOnItsButtonAHintAndExit()
	{
		PuppetBox box = null;
		PuppetBoxElement doll = null;
		StateBool unlocked = Asset<StateBool>("BoxUnlocked");
		AudioClip newPuppet = Clip("New Puppet", 5f);
		EngineHost.BuildScene(delegate
		{
			MakeCamera();
			new GameObject("HUD", typeof(GameGUIManager), typeof(DifficultyManager));
			new GameObject("Lockout", typeof(SkippableLockout));
			box = new GameObject("Puppet Box").AddComponent<PuppetBox>();
			box.m_newElementSound = newPuppet;
			doll = Picture("Doll", Vector3.zero, box.transform).AddComponent<PuppetBoxElement>();
			doll.m_acquiredStateVar = Asset<StateBool>("DollFound");
			doll.m_viewedStateVar = Asset<StateBool>("DollSeen");
			doll.m_viewedAnimation = doll.gameObject.AddComponent<SpriteAnimation>();
			doll.m_viewedAnimation.m_sequence = new SpriteSequence();
			doll.m_viewedAnimation.m_sequence.sprites = new SpriteUV[] { Asset<SpriteUV>("DollWaves") };
			GameObject close = Box("Close Box", new Vector3(300f, 300f, -1f), 60f, box.transform);
			close.AddComponent<PuppetBoxCloseButton>();
			close.AddComponent<Button3D>();
			GameObject opener = Box("Puppets", new Vector3(350f, -330f, 0f), 80f);
			opener.AddComponent<PuppetBoxButton>().m_statesRequired = new StateBool[] { unlocked };
			opener.AddComponent<Button3D>();
		});
		EngineHost.RunSeconds(0.1f);
		// The doll is acquired before the box is unlocked. The opener's only required state is
		// false, so the click does nothing.
		doll.m_acquiredStateVar.Value = true;
		EngineHost.ClickWorld(new Vector3(350f, -330f, 0f));
		Assert.False(PuppetBox.Open);

		unlocked.Value = true;
		EngineHost.ClickWorld(new Vector3(350f, -330f, 0f));
		Assert.True(PuppetBox.Open);
		// Open, the box sits at the origin. The doll, not yet viewed, gets a picture and its
		// viewed flag is set.
		Assert.Equal(Vector3.zero, box.transform.position);
		Assert.NotNull(doll.GetComponent<Sprite>().GetSpriteUV());
		Assert.True(doll.m_viewedStateVar.Value);
		EngineHost.ClickWorld(new Vector3(300f, 300f, 0f));
		Assert.False(PuppetBox.Open);
		// Closing moves the box to (1024, 768, 0).
		Assert.Equal(new Vector3(1024f, 768f, 0f), box.transform.position);

		// Seen once, the puppet is not shown as new again.
		doll.GetComponent<Sprite>().SetSpriteUV(null);
		EngineHost.ClickWorld(new Vector3(350f, -330f, 0f));
		Assert.True(PuppetBox.Open);
		Assert.Null(doll.GetComponent<Sprite>().GetSpriteUV());
		// Exactly one AudioSource holds the new-puppet clip, so the second opening started no
		// new-puppet sound.
		Assert.Single(System.Array.FindAll(Object.FindObjectsOfType(typeof(AudioSource)), delegate(Object o) { return ((AudioSource)o).clip == newPuppet; }));
		Hint();
		Assert.False(PuppetBox.Open);
		EngineHost.ClickWorld(new Vector3(350f, -330f, 0f));
		Assert.True(PuppetBox.Open);
		// Exiting to the title closes the box and moves it to the same closed position.
		SystemGUI.OnExitToTitle();
		Assert.False(PuppetBox.Open);
		Assert.Equal(new Vector3(1024f, 768f, 0f), box.transform.position);
	}
}
