/*
 * Runs a queue of step functions, one call per UpdateSequence. A step that returns true is called
 * again on the next update, and one that returns false lets the sequence advance. Frame waits and
 * timed delays are added as internal steps in the same queue, and delays take their durations, in
 * order, from a separate list. An optional callback runs once before each non-internal step and
 * can skip that step by returning false. The generic variant passes one parameter, given to
 * StartSequence, to every step and to the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MagicIconCreator {
	public abstract class CmdSequenceBase
	{
		public abstract bool UpdateSequence();
	}
	public class CmdSequence  : CmdSequenceBase
	{

		private List<func>		functions = new List<func>();
		private int curFuncIndex;

		/// <summary>
		/// StartSequence resets this to 0, so WaitAFrame takes it to -1 and finishes on its first
		/// call; after a reset it goes from 1 to 0 and again finishes at once. The wait is the
		/// single UpdateSequence call that the step uses up.
		/// </summary>
		private int				frames = waitFrames;
		public  delegate bool	func();

		/// <summary>
		/// Stays 0 until the callback has run for the current step and goes back to 0 whenever the
		/// index advances, so the callback runs once per step, not once per call.
		/// </summary>
		private int callsToBeforeFunc;
		public  delegate bool	beforeFunc(func f);
		private beforeFunc		callBefore;
		
		private const int		waitFrames = 1;
		private List<float>		delays = new List<float>();
		private int				curDelayIndex;
		private float			curDelayRest;
		
		public void AddFunction(func f){
			functions.Add(f);
		}
		public void AddAFrameToWait(){
			functions.Add(WaitAFrame);
		}


		/// <summary>
		/// Delay steps and durations are matched by order: the nth Delay step uses the nth value
		/// added here.
		/// </summary>
		public void AddDelay(float sec){
            functions.Add(Delay);
			delays.Add(sec);
		}

		/// <summary>
		/// The first delay is loaded only here, so all delays must be added before starting.
		/// Returns false when the queue is empty.
		/// </summary>
		public bool StartSequence( beforeFunc f = null){
			callBefore = f;
			curFuncIndex = frames = curDelayIndex = callsToBeforeFunc = 0;

			if (delays.Count > 0){
				curDelayRest = delays[0];
			}

			if (functions.Count == 0){
				return false;
			} 

			return true;
		}

		/// <summary>
		/// Returns false only once every step has finished and true otherwise, including on the
		/// call that ends the last step. With steps A and B that each return false, call one runs
		/// A, call two runs B, and call three returns false.
		/// </summary>
		public override bool UpdateSequence (){
			

			if (curFuncIndex >= functions.Count){
				return false;
			}
			// Target != this leaves out WaitAFrame and Delay, which are methods of the sequence
			// itself. A false result from the callback skips the step without running it, and that
			// still uses up the call.
			if (callsToBeforeFunc == 0 && callBefore != null && functions[curFuncIndex].Target != this){
				callsToBeforeFunc++;
				bool res = callBefore(functions[curFuncIndex]);

				if (res == false){
					curFuncIndex++;
					callsToBeforeFunc = 0;
					return true;
				}
			}

			
			bool r = functions[curFuncIndex]();

			if (r == false){
				curFuncIndex++;
				callsToBeforeFunc = 0;
			}
			return true;
		}

		/// <summary>
		/// Builds a new sequence from the steps after the current one, or from the current one on
		/// when includeCurrentFunction is set. Internal wait and delay steps are dropped and the
		/// rest are sorted by comparer. At index 0 of [A, B, wait, C], the result is [B, C] in
		/// comparer order. The callback and progress are not carried over.
		/// </summary>
		public CmdSequence Sort(IComparer<func> comparer,bool includeCurrentFunction = false){

			int startIndex = includeCurrentFunction ? curFuncIndex : curFuncIndex+1;

			CmdSequence res = new CmdSequence();
			for(int i = startIndex; i < functions.Count; i++){
				func f = functions[i];
				if (f.Target == this){
					continue;
				}
				res.AddFunction(functions[i]);
			}

			if (res.functions.Count > 1){
				res.functions.Sort(comparer);
			}

			return res;
		}

		bool WaitAFrame(){

			frames--;
			if (frames <= 0){
				frames = waitFrames;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Subtracts each frame's time and finishes only when the remainder is below zero, then
		/// loads the next duration. A 0.5 s delay at 60 fps takes about 30 updates.
		/// </summary>
		bool Delay(){
			curDelayRest -= Time.deltaTime;
			if (curDelayRest < 0){
				curDelayIndex++;
				if ( curDelayIndex < delays.Count){
					curDelayRest = delays[curDelayIndex];
				}
				return false;
			}
			return true;
		}



		/// <summary>
		/// Logs which callback is about to run for which target method. Both helpers return early
		/// when there is no callback.
		/// </summary>
		void DbgLogCallBeforeFunc(){
			if (callBefore == null){
				return;
			}
			string res = "Sequence calls: "+callBefore.Target.ToString() + "->" + callBefore.Method.Name + "(" + functions[curFuncIndex].Target.ToString() + "->" + functions[curFuncIndex].Method.Name + "())";
			Debug.Log ( res );
		}
		void DbgLogCallBeforeFuncResult(bool res){
			if (callBefore == null){
				return;
			}
			string st = callBefore.Method.Name + "()";
			st += res ? " returns true" : " returns false";
			Debug.Log ( st );
		}


	}


	/// <summary>
	/// Follows the same stepping rules as CmdSequence, with the stored parameter passed to every
	/// step and to the callback.
	/// </summary>
	public class CmdSequence<T>  : CmdSequenceBase
	{
		
		private List<func>		functions = new List<func>();
		private int curFuncIndex;
		
		private int				frames = waitFrames;
		public  delegate bool	func(T t);
		
		private int callsToBeforeFunc;
		public  delegate bool	beforeFunc(func f,T t);
		private beforeFunc		callBefore;
		
		private const int		waitFrames = 1;
		private List<float>		delays = new List<float>();
		private int				curDelayIndex;
		private float			curDelayRest;

		private T param;

		public void AddFunction(func f){
			functions.Add(f);
		}
		public void AddAFrameToWait(){
			functions.Add(WaitAFrame);
		}
		
		public void AddDelay(float sec){
			functions.Add(Delay);
			delays.Add(sec);
		}
		
		/// <summary>
		/// The parameter is kept for the whole run and handed to each step call in UpdateSequence.
		/// </summary>
		public bool StartSequence(T theParam, beforeFunc f = null){
			callBefore = f;
			param = theParam;
			curFuncIndex = frames = curDelayIndex = callsToBeforeFunc = 0;
			
			if (delays.Count > 0){
				curDelayRest = delays[0];
			}
			
			if (functions.Count == 0){
				return false;
			} 
			
			return true;
		}
		
		public override bool UpdateSequence (){
			
			
			if (curFuncIndex >= functions.Count){
				return false;
			}
			if (callsToBeforeFunc == 0 && callBefore != null && functions[curFuncIndex].Target != this){
				callsToBeforeFunc++;
				bool res = callBefore(functions[curFuncIndex],param);
				
				if (res == false){
					curFuncIndex++;
					callsToBeforeFunc = 0;
					return true;
				}
			}
			
			
			bool r = functions[curFuncIndex](param);
			
			if (r == false){
				curFuncIndex++;
				callsToBeforeFunc = 0;
			}
			return true;
		}

		public CmdSequence<T> Sort(IComparer<func> comparer,bool includeCurrentFunction = false){
            
            int startIndex = includeCurrentFunction ? curFuncIndex : curFuncIndex+1;
            
			CmdSequence<T> res = new CmdSequence<T>();
            for(int i = startIndex; i < functions.Count; i++){
				func f = functions[i];
                if (f.Target == this){
                    continue;
                }
                res.AddFunction(functions[i]);
            }
            
            if (res.functions.Count > 1){
                res.functions.Sort(comparer);
            }

            return res;
        }
        
        
		/// <summary>
		/// The internal steps take the parameter only to fit the delegate and ignore it.
		/// </summary>
		bool WaitAFrame(T t){
			
			frames--;
			if (frames <= 0){
				frames = waitFrames;
				return false;
			}
			return true;
		}
		bool Delay(T t){
			curDelayRest -= Time.deltaTime;
			if (curDelayRest < 0){
				curDelayIndex++;
				if ( curDelayIndex < delays.Count){
					curDelayRest = delays[curDelayIndex];
				}
				return false;
			}
			return true;
		}
		
		
		void DbgLogCallBeforeFunc(){
			if (callBefore == null){
				return;
			}
			string res = "Sequence calls: "+callBefore.Target.ToString() + "->" + callBefore.Method.Name + "(" + functions[curFuncIndex].Target.ToString() + "->" + functions[curFuncIndex].Method.Name + "())";
			Debug.Log ( res );
		}
		void DbgLogCallBeforeFuncResult(bool res){
			if (callBefore == null){
				return;
			}
			string st = callBefore.Method.Name + "()";
			st += res ? " returns true" : " returns false";
			Debug.Log ( st );
		}
		
		
	}

}
