/*
 * Serializable save data. The nested GameItems holds a user name and five game slots, each with a
 * name and a score. Its custom ISerializable code stores each slot field under an indexed key such
 * as "gameState[2].skor". The outer class writes nothing itself.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SimpanStruktur : ISerializable
{
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			
		}

		[System.Serializable]
		public class GameItems : ISerializable
		{
			public string namaUser;
			public GameDetail[] gameState = new GameDetail[5];
			public struct GameDetail
			{
			    public string namaGame;
			    public int skor;
			}
				
			public GameItems ()
			{
				namaUser = string.Empty;
				gameState[0].namaGame = "GClassic";
				gameState[1].namaGame = "GAlphabets";
				gameState[2].namaGame = "GMonsterBattle";
				gameState[3].namaGame = "GBlackCards";
				gameState[4].namaGame = "GMatch3";
				for (int i = 0; i < 5; i++) {
					// A score of -1 marks each of the five slots as initialized without a recorded
					// score.
					gameState[i].skor = -1;
				}
				
			}
            
			/// <summary>
			/// The field initializer has already allocated five slots, so this reads keys 0 through
			/// 4. A missing key makes GetValue throw.
			/// </summary>
			public GameItems (SerializationInfo info, StreamingContext ctxt)
			{
				namaUser = (string)info.GetValue ("namaUser", typeof (string));
				for (int i = 0; i < gameState.Length; i++) {
					gameState[i].namaGame = (string)info.GetValue ("gameState["+i+"].namaGame", typeof (string));
					gameState[i].skor = (int)info.GetValue ("gameState["+i+"].skor", typeof (int));
				}	
			}
                
			public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
			{
				info.AddValue ("namaUser", namaUser);
				for (int i = 0; i < gameState.Length; i++) {
					// These key formats must match the ones read in the deserialization
					// constructor.
					info.AddValue("gameState["+i+"].namaGame", gameState[i].namaGame);
					info.AddValue("gameState["+i+"].skor", gameState[i].skor);
				}
			}
		}

		
}
