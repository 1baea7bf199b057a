/*
 * Turns a horizontal ScrollRect into snapping pages. Rebuild makes the content a whole number of
 * viewport-wide pages and pads the last page with empty children. Update then eases the content
 * toward the target page whenever no input is held and scrolling is slow. Reading CurrentPage uses
 * the content position, while setting it only moves the target. OnEnable schedules Rebuild shortly
 * after enabling, and OnDisable destroys the padding.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPageView : MonoBehaviour
{
	public int CurrentPage
	{
		get
		{
			// Rounds to the nearest page, e.g. x = -620 with pageSize 300 gives 2.07, so page 2.
			return Mathf.RoundToInt(-scrollRect.content.anchoredPosition.x / pageSize);
		}
		set
		{
			// Clamps into 0..pages-1 and stores a negative offset, e.g. 3 pages and value 5 give
			// target -600.
			target = Mathf.Clamp(value, 0, pages - 1) * -pageSize;
		}
	}

	private float		pageSize;
	private float		target;
	private int			pages;
	private Transform[] empties;

	[Header("References")]
	public ScrollRect					  scrollRect;
	public HorizontalLayoutGroup		  horizontalLayoutGroup;

	public float						  pageSpeed			= 1.0f;
	public float						  velocityThreshold = 100.0f;
	public int							  contentPerPage	= 1;

	public void							  NextPage()
	{
		CurrentPage++;
	}

	public void							  PreviousPage()
	{
		CurrentPage--;
	}

	public void							  Rebuild()
	{
		if (scrollRect == null || scrollRect.content == null)
		{
			return;
		}

		int childs = scrollRect.content.childCount;

		// Destroy is deferred until the frame ends, so childCount still counts the old padding,
		// which is subtracted here.
		if (empties != null)
		{
			foreach (var n in empties)
			{
				childs--;
				Destroy(n.gameObject);
			}

			empties = null;
		}

		Initialize();

		// With 7 children and 3 per page this gives 3 pages, leaving 2 empty slots to pad.
		pages	 = Mathf.Max(1, Mathf.CeilToInt(childs / (float)contentPerPage));
		pageSize = ((RectTransform)scrollRect.transform).rect.width;

		var size   = scrollRect.content.sizeDelta;
		size.x	   = pageSize * pages;
		scrollRect.content.sizeDelta = size;

		int remaining = Mathf.Max(0, contentPerPage * pages - childs);
		
		if (remaining > 0)
		{
			empties = new Transform[remaining];

			for (int i = 0; i < empties.Length; i++)
			{
				var n	= new GameObject("empty", typeof(RectTransform)).transform;
				n.SetParent(scrollRect.content, false);
				empties[i] = n;
				childs++;
			}
		}

		// Re-clamps the present position into the new page range and sets the target to it.
		CurrentPage = CurrentPage;
	}

	private void Initialize()
	{
		contentPerPage = Mathf.Max(1, contentPerPage);

		CurrentPage = 0;
		target		= 0.0f;

		if (scrollRect)
		{
			scrollRect.horizontal = true;
			scrollRect.vertical   = false;
		}

		if (scrollRect.content)
		{
			scrollRect.content.anchorMin = Vector2.zero;
			scrollRect.content.anchorMax = Vector2.up;
			scrollRect.content.pivot	 = new Vector2(0.0f, 0.5f);
			scrollRect.content.sizeDelta = Vector2.zero;
		}

		if (horizontalLayoutGroup)
		{
			horizontalLayoutGroup.childAlignment		   = TextAnchor.MiddleLeft;
			horizontalLayoutGroup.childForceExpandWidth	   = horizontalLayoutGroup.childForceExpandHeight = true;
		}
	}

	void OnDisable()
	{
		if (empties != null)
		{
			foreach (var n in empties)
			{
				Destroy(n.gameObject);
			}

			empties = null;
		}
	}

	void OnEnable()
	{
		Invoke("Rebuild", 0.01f);
	}

	void Update()
	{
		// The snap waits until no key or button is held and horizontal speed falls below the
		// threshold.
		bool snap = !Input.anyKey && Mathf.Abs(scrollRect.velocity.x) < velocityThreshold;

		if (snap)
		{
			scrollRect.StopMovement();

			var v		 = scrollRect.content.anchoredPosition;
			// The factor is deltaTime × 10 × pageSpeed, so it scales with frame time.
			v.x			 = Mathf.Lerp(v.x, target, Time.deltaTime / 0.1f * pageSpeed);
			scrollRect.content.anchoredPosition = v;
		}
		else
		{
			// While dragging, the target follows the nearest page, so releasing snaps there.
			CurrentPage  = CurrentPage;
		}

	}
}
