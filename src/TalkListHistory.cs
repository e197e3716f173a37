/*
 * Keeps an in-memory, ordered log of talk lines: addTalkItem runs the text through
 * ShowText.processText, numbers and timestamps it, appends it and returns it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TalkListHistory  {

	private List<TalkItem> m_TalkList;
	
	public TalkListHistory() {
		this.m_TalkList = new List<TalkItem> ();
	}

	public TalkItem addTalkItem (string charid, string charName, string charTalk) {

		string realTalk = ShowText.processText (charTalk);


		TalkItem item = default(TalkItem);
		// Numbering starts at 1 and starts again at 1 after clear.
		item.idx = m_TalkList.Count+1;
		item.charID = charid;
		item.charName = charName;
		item.charTalk = realTalk;
		item.addTime = DateTime.Now;
		this.m_TalkList.Add (item);

		return item;
	}

	public List<TalkItem> TalkItemList {
		get{ return m_TalkList; }
	}

	public void clear () {
		this.m_TalkList.Clear ();
	}
}
