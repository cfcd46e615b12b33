// Stands in for a sample type of the third-party New UI Widgets package (namespace
// UIWidgetsSamples): ChatLine, the chat message that src/UIWidgetsSamples/IChatLineComponent
// displays. src/ only names the type.
namespace UIWidgetsSamples
{
	public class ChatLine
	{
	}
}
