/*
 * Parses one console line into a command word and an argument, then acts on the game through Host.
 * Most commands send the messages NGUI input would send, such as OnClick, OnPress and OnDrag, and
 * then advance one frame with Host.Frame so the game reacts before the next line. Start must run
 * first: it registers the scene builders, loads the intro scene and runs one second. Reading
 * commands return text ending in a newline, and the rest return an empty string. Show lists every
 * behaviour Host reports that no scroll panel clips out, then prints the letter board as a grid.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's side of the engine: turns one command into taps, touches, keys and app pauses, and
/// shows what the screen holds. The tests drive the game through it too.
/// </summary>
public static class Player
{
	public static void Start()
	{
		Scenes.Register();
		Host.LoadScene((int)GameConfig.Scene.IntroScene);
		Host.Run(1f);
	}

	public static string Run(string line)
	{
		// Empty entries are dropped, so runs of spaces between words are harmless.
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// The argument is the trimmed line minus the first word, kept whole: "  tap  Play Again "
		// gives "Play Again".
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : string.Empty;
		// A blank line has no words and falls to default, which prints the command list.
		switch (words.Length > 0 ? words[0] : string.Empty)
		{
		case "tap": return Tap(rest);
		case "drag": return Drag(words.Skip(1).ToArray());
		// float.Parse, int.Parse and Enum.Parse throw on bad text, and the exception leaves Run.
		case "scroll": Scroll(float.Parse(rest)); break;
		case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
		case "pause": Host.Pause(true); Host.Frame(); break;
		case "resume": Host.Pause(false); Host.Frame(); break;
		case "wait": Host.Run(float.Parse(rest)); break;
		case "show": return Show();
		// Any argument other than "off" marks the network as verified.
		case "net": InternetReachabilityVerifier.Instance.status = rest == "off" ? InternetReachabilityVerifier.Status.Offline : InternetReachabilityVerifier.Status.NetVerified; break;
		case "facebook": Facebook(words.Skip(1).ToArray()); break;
		case "promo": Singleton<BWCommonServer>.instance.pendingRewardCount = int.Parse(rest); break;
		default: return "commands: tap <text>, drag x,y x,y ..., scroll <dy>, key <KeyCode>, pause, resume, wait <seconds>, show, net off|on, facebook <me> [<friend>:<last cleared stage> ...], promo <count>\n";
		}
		return string.Empty;
	}

	public static T Find<T>() where T : class
	{
		return Host.Behaviours().OfType<T>().FirstOrDefault();
	}

	// The active button with that name, or with a label of that text; the newest one wins.
	private static string Tap(string text)
	{
		UIButton button = Host.Behaviours().OfType<UIButton>().LastOrDefault(b => b.name == text ||
			b.gameObject.GetComponentsInChildren<UILabel>(false).Any(label => label.enabled && label.text == text));
		if (button == null) return "no button " + text + "\n";
		// The frame after the message lets whatever the handler started run once before the next
		// command.
		button.SendMessage("OnClick");
		Host.Frame();
		return string.Empty;
	}

	// Touches the board's tiles at the given cells in turn, then lifts the finger; tells what the
	// input box showed just before.
	private static string Drag(string[] cells)
	{
		FindWord findWord = Find<FindWord>();
		if (findWord == null) return "no board\n";
		for (int i = 0; i < cells.Length; i++)
		{
			string[] xy = cells[i].Split(',');
			// Cell (x, y) maps to start plus index times gap on each axis: with a start of -200
			// and a gap of 100, x index 2 lies at 0.
			Vector3 local = new Vector3(Layout(findWord, "_startAnswerX") + int.Parse(xy[0]) * Layout(findWord, "_gapAnswerX"),
				Layout(findWord, "_startAnswerY") + int.Parse(xy[1]) * Layout(findWord, "_gapAnswerY"), 0);
			// The old position is kept so that OnDrag receives the movement since the previous
			// cell.
			Vector2 previous = UICamera.lastEventPosition;
			UICamera.currentTouchID = 0;
			// The board root turns the local tile position into the world position the touch
			// reports.
			UICamera.lastEventPosition = findWord.findWordAnswerBoard.rootABTransform.TransformPoint(local);
			if (i == 0) findWord.SendMessage("OnPress", true);
			else findWord.SendMessage("OnDrag", UICamera.lastEventPosition - previous);
			Host.Frame();
		}
		FindWordInputBox inputBox = findWord.findWordInputBox;
		// Empty when the box is inactive.
		string seen = inputBox.boxObject.activeInHierarchy ? "input " + inputBox.inputLabel.text + "\n" : string.Empty;
		findWord.SendMessage("OnPress", false);
		Host.Frame();
		return seen;
	}

	// Where FindWord draws the tiles of the current board size.
	private static int Layout(FindWord findWord, string field)
	{
		// GetField returns null for an unknown name, which makes GetValue throw; the unboxing cast
		// needs an int field.
		return (int)typeof(FindWord).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(findWord);
	}

	// Drags the stage map: the clip moves up (towards later levels) by dy.
	private static void Scroll(float dy)
	{
		UIPanel panel = Find<StageController>().scrollView.panel;
		panel.clipOffset = new Vector2(panel.clipOffset.x, panel.clipOffset.y + dy);
		Host.Frame();
	}

	private static void Facebook(string[] args)
	{
		SPFacebook facebook = SA_Singleton<SPFacebook>.Instance;
		// The first argument is required, and each later one is "id:stage"; a repeated id
		// overwrites the earlier score.
		facebook.UserId = args[0];
		foreach (string friend in args.Skip(1))
		{
			string[] score = friend.Split(':');
			facebook.appScores[score[0]] = int.Parse(score[1]);
		}
	}

	// Outside the clip of a scroll view's panel nothing is seen.
	private static bool Visible(MonoBehaviour b)
	{
		for (Transform t = b.transform.parent; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			// Panels with no clip width are skipped.
			if (panel == null || panel.baseClipRegion.z <= 0) continue;
			Vector3 position = t.InverseTransformPoint(b.transform.position);
			Vector4 clip = panel.finalClipRegion;
			// The position is measured in the panel's space against the clip centre and half size:
			// with a 720-wide clip centred on 0, x = 400 is hidden.
			if (Math.Abs(position.x - clip.x) > clip.z / 2 || Math.Abs(position.y - clip.y) > clip.w / 2) return false;
		}
		return true;
	}

	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (MonoBehaviour b in Host.Behaviours().Where(Visible))
		{
			UILabel label = b as UILabel;
			StageIcon icon = b as StageIcon;
			UITexture texture = b as UITexture;
			if (b is BasePopup) sb.AppendLine("popup " + b.name);
			else if (icon != null) sb.AppendLine("stage " + icon.stageLabel.text + " " + icon.stageSprite.spriteName);
			else if (texture != null && texture.mainTexture != null) sb.AppendLine("picture " + texture.mainTexture.name);
			else if (label != null && label.enabled && label.text.Length > 0 && label.transform.parent.GetComponent<StageIcon>() == null &&
				label.transform.parent.GetComponent<FindWordAnswerChip>() == null)
			{
				sb.AppendLine(label.transform.parent.name + "/" + label.name + ": " + label.text);
			}
		}
		// Tiles in the Game_Answer_Bingo animator state are left out.
		FindWordAnswerChip[] tiles = Host.Behaviours().OfType<FindWordAnswerChip>().Where(t => t.animator.stateName != "Game_Answer_Bingo").ToArray();
		if (tiles.Length > 0)
		{
			// The grid is square, one wider than the largest coordinate: tiles up to x=3, y=2 give
			// 4 rows of 4.
			int size = tiles.Max(t => Math.Max(t.tileData.x, t.tileData.y)) + 1;
			// Rows print from the top y down; empty cells show ".".
			for (int y = size - 1; y >= 0; y--)
			{
				sb.Append("board y=" + y + ":");
				for (int x = 0; x < size; x++)
				{
					FindWordAnswerChip tile = tiles.FirstOrDefault(t => t.tileData.x == x && t.tileData.y == y);
					sb.Append(" " + (tile != null ? tile.tileData.letter : "."));
				}
				sb.AppendLine();
			}
		}
		return sb.ToString();
	}
}
