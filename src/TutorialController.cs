/*
 * Runs a paused tutorial overlay, one step at a time. Show builds the step list, pauses the game
 * and shows the first step. Each click moves on by one step until the last, when completion is
 * saved and play resumes. Each step sets the message text, the popup position and an optional
 * arrow. A step with a referred object moves that UI element under this overlay for a while and
 * turns off the general clicker, so only that element's button moves the tutorial on. Update and
 * OnClick share click_frame so that one mouse release never advances twice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour
{
	public Text message;
	public RectTransform arrow;
	public RectTransform whale_menu;
	public RectTransform upgrages;
	public RectTransform window;
	public Button clicker;
	public RectTransform popup;

	[Header ("pos: x, pos: y, rt: z")]
	public Vector3[] arrow_values;
	/// <summary>
	/// Index 0 serves steps 1 to 9 and index 1 serves the later steps, so at least two entries are
	/// needed.
	/// </summary>
	public Vector2[] popup_positions;
	public GameObject[] icons;

	/// <summary>
	/// Index into steps of the step now on screen.
	/// </summary>
	int step = 0;
	/// <summary>
	/// Frame in which OnClick last ran. It starts at -1, so the first mouse release is never
	/// mistaken for a click in the same frame.
	/// </summary>
	int click_frame = -1;



	/// <summary>
	/// One tutorial page. Fields left unset keep their defaults, e.g. popup_position stays at (0,0)
	/// and show_arrow stays true.
	/// </summary>
	class TutorialStep
	{
		public RectTransform refered_object;
		public GameObject icons_parent;
		public Vector2 popup_position;
		public string message = string.Empty;
		public Vector3 arrow_value = new Vector3();
		public bool show_arrow = true;

		/// <summary>
		/// Splits the packed arrow_value: x and y give the anchored position, and z gives a
		/// rotation around the Z axis.
		/// </summary>
		public Vector2 ArrowPosition
		{
			get { return new Vector2 (arrow_value.x, arrow_value.y); }
		}

		public Vector3 ArrowRotation
		{
			get { return new Vector3 (0, 0, arrow_value.z); }
		}
	}

	/// <summary>
	/// One message per step, in step order; its 17 entries match the 17 steps built in InitSteps.
	/// </summary>
	string[] messages = new string[] { 
		"欢迎来到愤怒的蟒蛇世界，现在你就是一条小蟒蛇，享受你的旅程吧！",
		"控制蟒蛇非常简单，使用屏幕左边的操纵杆可以向左/向右或向前/向后移动。",
		"使用攻击按钮可以捕食其他生物。 ",
		"使用跳跃按钮可以跳跃。",
		"使用加速按钮可以让你跑得更快哦，每点击一次可让你的蟒蛇加速行进一段时间。",
		"你有健康值、体力值和饥饿值。蟒蛇需要吃东西，如果你的饥饿值越来越低，你的健康值就会开始下降。",
		"健康值对你来说非常重要，健康值越低蟒蛇越弱，当它降低到0的时候蟒蛇就会死掉。",
		"体力值决定了你的蟒蛇现在有多强壮。如果它变低了，蟒蛇就会变得又弱又慢。此时休息一下体力值会回升。",
		"注意水分值，当它过低时你需要找到水源饮水。 ",
		"完成任务你就可以得到黄金。黄金可用来升级你的蟒蛇。",
		"点击蟒蛇图标可进入主菜单。",
		"在这里你可以检查你的所有参数和你当前的任务。",
		"你也可以在这里检查你的蛇宝宝和其他同伴。",
		"要组成同伴，你的蟒蛇必须达到5级。要生蛇宝宝，你的蟒蛇必须达到10级。",
		"为了找到同伴或生下蛇宝宝，你需要找到另一条蛇，并点击按钮邀请。",
		"在这里你也可以升级你的蟒蛇，努力赚取黄金并将其用于升级吧！",
		"祝你好运！"
	};

	List<TutorialStep> steps;

	/// <summary>
	/// Reads the inspector arrays, so they must be assigned first; it rebuilds the whole list on
	/// every Show.
	/// </summary>
	void InitSteps()
	{
		steps = new List<TutorialStep>();

		// Steps with show_arrow false need no arrow_value.
		steps.Add(new TutorialStep() {
			message = messages[0],
			show_arrow = false
		});

		steps.Add(new TutorialStep() {
			message = messages[1],
			arrow_value = arrow_values[1],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[2],
			arrow_value = arrow_values[2],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[3],
			arrow_value = arrow_values[3],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[4],
			arrow_value = arrow_values[4],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[5],
			arrow_value = arrow_values[5],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[6],
			arrow_value = arrow_values[6],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[7],
			arrow_value = arrow_values[7],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[8],
			arrow_value = arrow_values[8],
			popup_position = popup_positions[0]
		});

		steps.Add(new TutorialStep { 
			message = messages[9],
			arrow_value = arrow_values[9],
			popup_position = popup_positions[1]
		});

		// whale_menu is lifted above the overlay, and the player must click it to continue.
		steps.Add(new TutorialStep { 
			message = messages[10],
			arrow_value = arrow_values[10],
			refered_object = whale_menu,
			popup_position = popup_positions[1]
		});

		// No popup_position is given here, so the popup moves to (0,0).
		steps.Add(new TutorialStep { 
			message = messages[11],
			arrow_value = arrow_values[11]
		});

		steps.Add(new TutorialStep { 
			message = messages[12],
			arrow_value = arrow_values[12],
			popup_position = popup_positions[1]
		});

		steps.Add(new TutorialStep { 
			message = messages[13],
			show_arrow = false,
			popup_position = popup_positions[1]
		});

		steps.Add(new TutorialStep { 
			message = messages[14],
			show_arrow = false,
			popup_position = popup_positions[1]
		});

		steps.Add(new TutorialStep { 
			message = messages[15],
			arrow_value = arrow_values[15],
			refered_object = upgrages,
			popup_position = popup_positions[1]
		});

		steps.Add(new TutorialStep { 
			message = messages[16],
			show_arrow = false,
			popup_position = popup_positions[1]
		});
	}

	void Start()
	{
		Show();
	}

	public void Show()
	{
		InitSteps();

		gameObject.SetActive(true);
		// The game stays paused until the final click sets the state back.
		GameManager.Instance.ChangeState("Pause");

		ShowStep();
	}

	public void OnClick()
	{
		// Recorded first, so that Update, running later in the same frame, skips its own OnClick.
		click_frame = Time.frameCount;
		// Reads steps[step], so it must run before step++ to close the step that is actually
		// shown.
		ClosePreviousStep();

		step++;

		// last step
		if(step == steps.Count)
		{
			// With 17 steps, a click on step 16 makes step 17, which equals Count, so the tutorial
			// ends here instead of indexing past the list.
			StaticData.TutorialCompleted = true;
			StaticData.Save();
			gameObject.SetActive(false);
			window.gameObject.SetActive(false);
			GameManager.Instance.ChangeState("Play");

			GameManager.Instance.SaveTutor();
			return;
		}
		ShowStep();
	}

	void Update()
	{
		// Any mouse release advances the step unless a step has disabled clicker to force a click
		// on a specific button, or that button's click already advanced it in this frame.
		if (Input.GetMouseButtonUp (0)) 
		{
			if(clicker.enabled && click_frame != Time.frameCount)
				OnClick();
		}
	}

	void ShowStep()
	{
		TutorialStep step_object = steps[step];

		message.text = step_object.message;
		popup.anchoredPosition = step_object.popup_position;

		// The arrow is hidden when show_arrow is false; its position is only set when it is shown.
		arrow.gameObject.SetActive(step_object.show_arrow);
		if(step_object.show_arrow)
		{
			arrow.anchoredPosition = step_object.ArrowPosition;
			arrow.eulerAngles = step_object.ArrowRotation;
		}

		if(step_object.icons_parent != null)
			step_object.icons_parent.SetActive(true);

		if(step_object.refered_object != null)
		{
			// Only one referred element can be lifted at a time, since its place is kept in a
			// single pair of fields.
			previous_parent = step_object.refered_object.parent;
			previous_sibling_index = step_object.refered_object.GetSiblingIndex();

			// As the last child of this transform it is drawn over the rest of the overlay; by
			// default its world position is kept.
			step_object.refered_object.SetParent(transform);

			Button button_object = step_object.refered_object.GetComponent<Button>();
			// The referred object must carry a Button; its click now calls OnClick.
			button_object.onClick.AddListener(OnClick);

			// Blocks the generic mouse-release advance, so the player has to press this button.
			clicker.enabled = false;
		}
	}

	Transform previous_parent;
	int previous_sibling_index = 0;

	void ClosePreviousStep()
	{
		TutorialStep step_object = steps[step];

		if(step_object.icons_parent != null)
			step_object.icons_parent.SetActive(false);

		if(step_object.refered_object != null)
		{
			// Puts the element back at its original parent and sibling index, so the layout order
			// is as before.
			step_object.refered_object.SetParent(previous_parent);
			step_object.refered_object.SetSiblingIndex(previous_sibling_index);

			Button button_object = step_object.refered_object.GetComponent<Button>();
			// Removing the listener stops a later click on that button from advancing the tutorial
			// once the button is back in place.
			button_object.onClick.RemoveListener(OnClick);

			clicker.enabled = true;
		}
	}

}
