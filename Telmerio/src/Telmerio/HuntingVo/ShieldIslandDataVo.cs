/*
 * Singleton holding the hunting-service results and a cache of islands that currently have
 * guardians, keyed by island id. callGetHuntingPrepare rebuilds that cache from its response.
 * callRemoveGuardian drops cached islands whose guardian list in the last prepare response
 * includes the given player. callPlaceGuardian only parses its result into Result_PlaceGuardian,
 * and callBulkPlaceGuardian ignores its response, so neither changes the cache until the next
 * prepare call. Every call runs its finish callback whatever the connection status.
 */
using System;
using System.Collections.Generic;
using Telmerio.Network.DataType;

namespace Telmerio.HuntingVo
{
	public class ShieldIslandDataVo  : SingletonMonoBehaviour<ShieldIslandDataVo>
	{
		
				public GetHuntingPrepareResult 	Result_HuntingPrepare = new GetHuntingPrepareResult();
				public PlaceGuardianResult 		Result_PlaceGuardian = new PlaceGuardianResult();
				public RemoveGuardianResult 	Result_RemoveGuardian = new RemoveGuardianResult();
				//id islnad_info
				private Dictionary<long,shieldIslandData> ShieldTelmerioData = new Dictionary<long, shieldIslandData>();
		
				private shieldIslandData _settingIslandData;
				/// <summary>
				/// Reading this property returns the stored value and clears it, so the value is
				/// handed over once and a second read gives null.
				/// </summary>
				public shieldIslandData settingIslandData{
					get{
						shieldIslandData ret = _settingIslandData;
						_settingIslandData = null;
				 
						return ret;
				 
					}
					set
					{
						_settingIslandData = value; 
					}
				}
				 
				
				
				
				
				/// <summary>
				/// Returns null for an island that had no guardians in the last prepare response,
				/// or that was not in it at all.
				/// </summary>
				public  shieldIslandData CheckIslandShieldTelmerio(long islandId)
				{
					if(!ShieldTelmerioData.ContainsKey(islandId))
					{
						//データなし
						return null;
					}
					return ShieldTelmerioData[islandId];
				}
 
				public void callGetHuntingPrepare( string  sessionID,int param, Action finishCallBack )
				{
		
					string requestApiName = "HuntingService.getHuntingPrepare";
					var llist = new  List<object> (); 
					llist.Add(sessionID);  
					llist.Add(param); 
					ConnectionSupport conn = new ConnectionSupport(requestApiName, llist,  
						(data) =>{
						// do something after connection success.
						Result_HuntingPrepare.parseAMFCallbackObjects(data,Result_HuntingPrepare);  
						// The cache is cleared before refilling, so islands that lost all their
						// guardians disappear from it.
						ShieldTelmerioData.Clear();
						foreach(var s in Result_HuntingPrepare.island_info){
								// Only islands listing at least one guardian are cached. If an id
								// appears twice, the first entry is kept.
								if(s.guardians_info.Length != 0)
								{
									if(!ShieldTelmerioData.ContainsKey(s.id) )
									{
										ShieldTelmerioData.Add(s.id,s);
									}
								}	
						}
						
						},
						(status,cs) =>{
							// do something after connection finished.
							if(finishCallBack!= null)
							{
								// Runs for any status, including failure.
								finishCallBack();
							}
						
						}
					);
					conn.Run();
				}	

				public void callPlaceGuardian( string  sessionID,long islandID ,long userPlayerId , Action finishCallBack )
				{
		
					string requestApiName = "HuntingService.placeGuardian";
					var llist = new  List<object> (); 
					llist.Add(sessionID);  
					llist.Add(islandID); 
					llist.Add(userPlayerId); 
					ConnectionSupport conn = new ConnectionSupport(requestApiName, llist,  
						(data) =>{

						// do something after connection success.
						Result_PlaceGuardian.parseAMFCallbackObjects(data,Result_PlaceGuardian);   
						// The parsed errcode remains available in Result_PlaceGuardian after this
						// callback returns.
						switch(Result_PlaceGuardian.errcode)
						{
							case (int)PlaceGuardianErrocode.SUCCESS:
								break;
							case (int)PlaceGuardianErrocode.ERR003:
								break;
							case (int)PlaceGuardianErrocode.ERR010:
								break;
							
							default:
								break;
						}
						},
						(status,cs) =>{
							// do something after connection finished.
							if(finishCallBack != null)
							{
									finishCallBack();
							}
						
						}
					);
					conn.Run(); 
				}
				public void callRemoveGuardian( string  sessionID,long userPlayerId , Action finishCallBack )
				{
		
					string requestApiName = "HuntingService.removeGuardian";
					var llist = new  List<object> (); 
					llist.Add(sessionID);  
					llist.Add(userPlayerId);  
					ConnectionSupport conn = new ConnectionSupport(requestApiName,llist,  
						(data) =>{
							// do something after connection success.
							// The cache is keyed by island: the island this unit guarded drops out.
							foreach(var s in Result_HuntingPrepare.island_info){
								// Matches player_no against userPlayerId in the island_info from
								// the last prepare response. For example, if island 12 lists
								// guardians with player_no 5 and 8, removing 5 drops island 12
								// even though 8 is still listed.
								if(Array.Exists(s.guardians_info, g => g.player_no == userPlayerId)){
									ShieldTelmerioData.Remove(s.id);
								}
							}

						},
						(status,cs) =>{
							// do something after connection finished.
							if(finishCallBack!= null)
							{
								finishCallBack();
							}
						
						}

					);
					conn.Run();
				}			
				/// <summary>
				/// Sends only the session id. The response is not parsed and the cache is left as
				/// it is.
				/// </summary>
				public void callBulkPlaceGuardian( string  sessionID,Action finishCallBack )
				{
		
					string requestApiName = "HuntingService.bulkPlaceGuardian";
					var llist = new  List<object> (); 
					llist.Add(sessionID);  
					ConnectionSupport conn = new ConnectionSupport(requestApiName,llist,  
						(data) =>{
						},
						(status,cs) =>{
							// do something after connection finished.
							if(finishCallBack!= null)
							{
								finishCallBack();
							}
						
						}
					);
					conn.Run();
				}		
 
	}
}
