/*
 * Lays out one chapter map page. SetData paints the background and path sprite from the atlas on
 * atlasGo, orients the path, and places plot items along it. Plot items come from plotGo through
 * the object pool and are cached by plot id in _plotItemList, so calling SetData again repositions
 * and refills the same items. Elite chapters also show the matching common chapter's non-loop
 * plots, flagged as such.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterItem : PageItem
{	 	
	public UISprite back;
	public UISprite pathPng;
	public Transform pathParent;
	public GameObject atlasGo;
	public UIAtlas mAtlas;
	public GameObject plotGo;
	/// <summary>
	/// Added to each configured plot position in pathParent space; for example, (100, 0, 0) becomes
	/// (-360, 248, 0).
	/// </summary>
	Vector3 PlotItemOfferset = new Vector3(-460, 248, 0);

	/// <summary>
	/// Keyed by plot id, and entries are never removed here. A failed pool creation is stored as
	/// null under its id and is not retried.
	/// </summary>
	Dictionary<int, PlotItem> _plotItemList = new Dictionary<int, PlotItem>();
	/// <summary>
	/// Content that is not ChapterData is ignored. pathParent is updated only when atlasGo and
	/// pathPng are set; otherwise the plots go under whatever it held before.
	/// </summary>
	public override void SetData(object content)
	{
        if (content is ChapterData)
        {
            ChapterData chapterData = content as ChapterData;
            if (atlasGo != null)
            {
                mAtlas = atlasGo.GetComponent<UIAtlas>();

				SteinGeneralUtils.InitPic(back, mAtlas, chapterData.pictureId.ToString(), false);
				SteinGeneralUtils.InitPic(pathPng, mAtlas, chapterData.lineSourceId.ToString(), true);
				if (pathPng != null)
				{
					SetPathLineType(pathPng.transform, chapterData.lineSourceType);
					pathParent = pathPng.transform.parent; 
				}
            }
			InitPlots(chapterData);
			bool isEliteChapter = GameChapterManager.GetInstance().IsEliteChapter(chapterData);
			if (isEliteChapter)
			{
				InitCommonPlots_InElite(chapterData.chapterId);
			}
        }	 
	} 

	/// <summary>
	/// Mirrors the path sprite: 1 flips about X, 2 about Y, 3 about both, and other values leave
	/// the rotation unchanged.
	/// </summary>
	void SetPathLineType(Transform trans, int lineSourceType)
	{
		switch (lineSourceType)
		{
			case 0:
				trans.localRotation = Quaternion.identity;
				break;
			case 1:
				trans.localRotation = Quaternion.Euler(180,0,0);
				break;
			case 2:
				trans.localRotation = Quaternion.Euler(0,180,0);
				break;
			case 3:
				trans.localRotation = Quaternion.Euler(180,180,0);
				break;
		}
	}

	/// <summary>
	/// Walks plotList with a shared index into PlotPos and PlotIconIds, stopping once plots
	/// outnumber positions. A plot with no loop data logs an error and its item keeps its old
	/// content.
	/// </summary>
	public void InitPlots(ChapterData chapterData)
	{
		Vector3[] posArrayCopy = chapterData.PlotPos;
		int[] iconIdsCopy = chapterData.PlotIconIds;
		List<PlotData> plotCopy = chapterData.plotList;
		int i = 0;
		foreach (PlotData plot in plotCopy)
		{
			if (i >= posArrayCopy.Length)
			{
				break;
			}
			PlotItem item = GetPlotItem(plot.plotId);
			if (item != null)
			{
				item.transform.parent = pathParent;
				item.transform.localScale = Vector3.one;
				item.transform.localRotation = Quaternion.identity;
				item.transform.localPosition = posArrayCopy[i] + PlotItemOfferset;
				item.SetIconData(iconIdsCopy[i]);
				item.SetSpecialFlag_IsCommonPlotInElite(false);

				LoopPlotData loop = GameChapterManager.GetInstance().GetLoopPlotData(plot.plotId);
				if (loop != null)
				{
					loop.chapterName = chapterData.chapterName;
					loop.storyIndexName = chapterData.storyIndexName;
					item.SetContent(loop);
				} 
				else
				{
					Debug.LogError("InitPlots: =======  id[" + plot.plotId + "]");
				}
			}
			i++;
		}
	}

	/// <summary>
	/// The common chapter id is the elite id minus 1000, so 1003 maps to 3. Loop plots are skipped
	/// but still use up a position slot, because i grows in both branches.
	/// </summary>
	public void InitCommonPlots_InElite(int eliteId)
	{
		int commonId = eliteId - 1000;
		ChapterData commonChapter = GameChapterManager.GetInstance().GetChapter(0, commonId);
		if (commonChapter == null)
		{
			return;
		}

		Vector3[] posArrayCopy = commonChapter.PlotPos;
		int[] iconIdsCopy = commonChapter.PlotIconIds;
		List<PlotData> plotCopy = commonChapter.plotList; 
		int i = 0;
		foreach (PlotData plot in plotCopy)
		{
			if (i >= posArrayCopy.Length)
			{
				break;
			}

			if (plot.isLoopPlot)
			{
				i++;
			}
			else
			{
				PlotItem item = GetPlotItem(plot.plotId);
				if (item != null)
				{
					item.transform.parent = pathParent;
					item.transform.localScale = Vector3.one;
					item.transform.localRotation = Quaternion.identity;
					item.transform.localPosition = posArrayCopy[i] + PlotItemOfferset;
					item.SetIconData(iconIdsCopy[i]);
					item.SetSpecialFlag_IsCommonPlotInElite(true);

					LoopPlotData loop = GameChapterManager.GetInstance().GetLoopPlotData(plot.plotId);
					if (loop != null)
					{
						loop.chapterName = commonChapter.chapterName;
						loop.storyIndexName = commonChapter.storyIndexName;
						item.SetContent(loop);
					} 
				}
				i++;
			}
		}	
	}

	/// <summary>
	/// Creates at most one item per id; after that, the cached one is returned.
	/// </summary>
	PlotItem GetPlotItem(int id)
	{
		if (_plotItemList.ContainsKey(id))
		{
			return _plotItemList[id];
		}
		else
		{
			PlotItem item = CreatePlotItem();
			_plotItemList.Add(id, item);
			return item;
		}
	}

	/// <summary>
	/// The item gets the chapter module's id and its OnCreate call before it is returned.
	/// </summary>
	PlotItem CreatePlotItem()
	{
		GameObject go = ObjectPoolManager.CreatePooled(plotGo, Vector3.zero, Quaternion.identity);
		if (go != null)
		{
			PlotItem item = NGUITools.AddMissingComponent<PlotItem>(go);
			ChapterModule module = GameChapterManager.GetInstance().ChapterModule;
			item.SetModule(module.ModuleID);
			item.OnCreate();
			return item;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Lookup only; it never creates, and unknown ids give null.
	/// </summary>
	public PlotItem FindPlotItem(int id)
	{
		if (_plotItemList.ContainsKey(id))
		{ 
			return _plotItemList[id];
		}
		else
		{
			return null;
		}
	}
}
