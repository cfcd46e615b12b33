/*
 * Declares six interfaces, each with its own integer order property. The pre- and post-movers take
 * the frame's delta time, and the two size interfaces return a float computed from delta time and
 * an incoming size or size delta.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
		public interface IPreMover
		{
			void PreMove(float deltaTime);
			int PrMOrder{get;set;}
		}

		public interface IPositionDeltaChanger
		{
			int PDCOrder{get;set;}
		}

		public interface IPositionOverrider
		{
			int POOrder{get;set;}
		}
	
		public interface IPostMover
		{
			void PostMove(float deltaTime);
			int PMOrder{get;set;}
		}

		public interface ISizeDeltaChanger
		{
			float AdjustSize(float deltaTime, float originalDelta);
			int SDCOrder{get;set;}
		}

		public interface ISizeOverrider
		{
			float OverrideSize(float deltaTime, float originalSize);
			int SOOrder{get;set;}
		}
}
