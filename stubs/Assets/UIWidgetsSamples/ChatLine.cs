// Stands in for a sample type of the third-party New UI Widgets package (namespace
// UIWidgetsSamples): ChatLine, the chat message that src/UIWidgetsSamples/IChatLineComponent
// displays. src/ only names the type; it holds a plain message.
using System;

namespace UIWidgetsSamples
{
	[Serializable]
	public class ChatLine
	{
		public string UserName;
		public string Message;
		public DateTime Time;
		public ChatLineType Type;
	}
}
