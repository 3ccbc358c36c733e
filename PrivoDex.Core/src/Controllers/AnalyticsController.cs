/*
 * Collects content-viewing and channel-click events and uploads them in batches as analytics
 * viewing sessions. Events of an open viewing session wait in an in-memory queue and move to the
 * persistent queue when that session stops or the next one starts, while channel clicks go
 * straight to the persistent queue. A 30-second timer runs ProcessQueue on a background thread.
 * ProcessQueue drains the persistent queue into a payload, puts back the events of any session
 * still open, and on a failed upload restores the drained events ahead of newer ones. The
 * controller also answers report-refresh requests by fetching, saving and applying the analytics
 * report.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Framework;
using MvvmCross;
using PrivoDex.Core.Services;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using Xamarin.Essentials;
using PrivoDex.Core.ApiLib.Localization;

namespace PrivoDex.Core.Controllers
{
	public class AnalyticsController : IAnalyticsController
	{
		/// <summary>
		/// Holds the events of the viewing session in progress; nothing here is uploaded until it
		/// is moved to _eventQueue.
		/// </summary>
		private readonly Queue<AnalyticsActivityEvent> _currentViewingSessionEventQueue = new Queue<AnalyticsActivityEvent>();
		/// <summary>
		/// Events taken from _eventQueue by the latest GetAnalyticsData run and not put back by it;
		/// RequeueEventsInUpload restores exactly these when the upload fails.
		/// </summary>
		private readonly List<AnalyticsActivityEvent> _eventsInUpload = new List<AnalyticsActivityEvent>();
		/// <summary>
		/// Set while ProcessQueue runs, so timer ticks that arrive during a slow upload return at
		/// once instead of draining the queue a second time.
		/// </summary>
		private volatile bool _processingQueue;
		/// <summary>
		/// Read by the timer callback and by the drain loop in GetAnalyticsData, which stops
		/// dequeuing as soon as this is set.
		/// </summary>
		private volatile bool _cancelRequested;

		private static readonly ILogger Logger =
			Mvx.IoCProvider.Resolve<ILogManager>().GetLog(AppFileInfo.SourceCodeFileName());

		private readonly IPersistentQueue<AnalyticsActivityEvent> _eventQueue;
		private readonly IAppDeviceRegistrationController _deviceRegistrationController;
		private readonly IAnalyticsLoggingService _service;
		private readonly IAnalyticsReportModel _analyticsReportModel;
		private readonly IStateDataStore<IAnalyticsReportState> _analyticsReportStateStore;

		public AnalyticsController(IAnalyticsLoggingService service,
			IAppDeviceRegistrationController deviceRegistrationController,
			IPersistentQueue<AnalyticsActivityEvent> eventQueue,
			IMessageBroker messageBroker,
			IAnalyticsReportModel analyticsReportModel,
			IStateDataStore<IAnalyticsReportState> analyticsReportStateStore)
		{
			_service = service;
			_deviceRegistrationController = deviceRegistrationController;
			_eventQueue = eventQueue;
			_analyticsReportModel = analyticsReportModel;
			_analyticsReportStateStore = analyticsReportStateStore;

			// The broker calls this handler to answer RefreshAnalyticsReportMessage requests with
			// whether a report was fetched.
			messageBroker.RegisterResponder<RefreshAnalyticsReportMessage, bool>(RefreshAnalyticsReportMessage_Handler);
		}

		public void StartProcessingActivity()
		{
			// Cleared here so a controller stopped earlier can be started again.
			_cancelRequested = false;

			Mvx.IoCProvider.Resolve<IPlatformServices>().StartTimer(
				TimeSpan.FromSeconds(30),
				() =>
					{
						// The task is not awaited, so the callback returns at once; ProcessQueue's
						// own flag check keeps later ticks from starting a second run.
						var task = InvocationHelper.InvokeOnBackgroundThreadAsync(ProcessQueue);
						// The result stays true until a stop has been requested and no run is in
						// progress.
						return _processingQueue || !_cancelRequested;
					});
		}

		public async Task RestoreFromPersistentStore()
		{
			var analyticsReportState = await _analyticsReportStateStore.Restore();
			// Applies the stored report and its timestamp to the model without contacting the
			// service.
			_analyticsReportModel.RestoreFromState(analyticsReportState.AnalyticsReport, analyticsReportState.LastUpdated);
		}

		public void StopProcessingActivity()
		{
			_cancelRequested = true;
		}

		public void RecordActivity(AnalyticsActivityType activityType, ChannelFeedItem item, DateTime eventTime)
		{
			// A new start while events are still pending means the previous session had no stop
			// event; its events are flushed first so they stay ahead of the new session's.
			if (activityType == AnalyticsActivityType.StartViewingContent
				&& _currentViewingSessionEventQueue.Count != 0)
			{
				MoveViewingSessionEventsToMainQueue();
			}

			var @event = new AnalyticsActivityEvent
			{
				ActivityType = activityType,
				ChannelId = item.ChannelId,
				ContentPageId = item.Id,
				EventTime = eventTime
			};

			_currentViewingSessionEventQueue.Enqueue(@event);

			// The stop event is queued before the flush, so it travels with the rest of its
			// session.
			if (activityType == AnalyticsActivityType.StopViewingContent)
			{
				MoveViewingSessionEventsToMainQueue();
			}
		}

		/// <summary>
		/// Block-level events are only queued in memory; they reach the persistent queue with the
		/// session's next start or stop event.
		/// </summary>
		public void RecordActivity(AnalyticsActivityType activityType, ChannelFeedItem item, DateTime eventTime, Guid contentBlockId, object param = null)
		{
			var @event = new AnalyticsActivityEvent
			{
				ActivityType = activityType,
				ChannelId = item.ChannelId,
				ContentPageId = item.Id,
				EventTime = eventTime,
				BlockId = contentBlockId
			};

			// Only a matching parameter type fills its fields; any other param, or null, leaves
			// those ids empty and LastPlaybackTime at zero.
			if (param is MediaEventParams p1)
			{
				@event.MediaSourceId = p1.MediaSourceId;
				@event.LastPlaybackTime = p1.LastPlaybackTime;
			}

			if (param is DocumentEventParams p2)
			{
				@event.FileBlockSourceId = p2.FileBlockSourceId;
			}

			_currentViewingSessionEventQueue.Enqueue(@event);
		}

		public void RecordChannelClick(Channel channel, DateTime eventTime)
		{
			var @event = new AnalyticsActivityEvent
			{
				ActivityType = AnalyticsActivityType.ChannelClick,
				ChannelId = channel.Id,
				EventTime = eventTime
			};

			// Channel clicks belong to no session, so they skip the in-memory queue and go out on
			// the next run.
			_eventQueue.Enqueue(@event);
		}

		private void MoveViewingSessionEventsToMainQueue()
		{
			while (_currentViewingSessionEventQueue.Count > 0)
			{
				_eventQueue.Enqueue(_currentViewingSessionEventQueue.Dequeue());
			}
		}

		private async Task ProcessQueue()
		{
			// A run already in progress makes this tick return without doing anything.
			if (_processingQueue)
				return;

			_processingQueue = true;

			try
			{
				// By this point GetAnalyticsData has removed the events from _eventQueue and put
				// back those of the session still open.
				var analyticsData = GetAnalyticsData();

				//Return if no data to send
				if (!analyticsData.ViewingSessions.Any() && !analyticsData.ChannelClicks.Any())
					return;

				analyticsData.UserDeviceId = await _deviceRegistrationController.GetAppDeviceId();
				analyticsData.SessionType = AnalyticsSessionType.Publish;
				// A false result and an exception both put the drained events back, so they are
				// tried again on a later tick.
				if (!await _service.LogAnalyticsData(analyticsData))
					RequeueEventsInUpload();
			}
			catch (Exception ex)
			{
				Logger.Error($"Exception while sending analytics data, {ex.Message}");
				RequeueEventsInUpload();
			}
			finally
			{
				_processingQueue = false;
			}
		}

		/// <summary>
		/// Puts the events of a failed upload back ahead of those queued since, so the next run sends
		/// them and each viewing session keeps its order.
		/// </summary>
		private void RequeueEventsInUpload()
		{
			// Example: if the failed upload took [A, B] and the queue now holds [C, D] (the
			// re-enqueued open session plus anything recorded since), the queue ends up as [A, B,
			// C, D].
			var queued = new List<AnalyticsActivityEvent>();
			while (!_eventQueue.IsEmpty)
				queued.Add(_eventQueue.Dequeue());

			foreach (var @event in _eventsInUpload.Concat(queued))
				_eventQueue.Enqueue(@event);
		}

		private AnalyticsDataModelDTO GetAnalyticsData()
		{
			// These two remember the latest StartPlayingMedia until a StopPlayingMedia pairs with
			// it; startedMediaAt is only read once startedMediaEvent has been set.
			MediaEventParams startedMediaEvent = null;
			DateTime startedMediaAt = DateTime.UtcNow;
			// Holds the non-click events of the session not yet closed in this run; whatever is
			// left here at the end goes back to _eventQueue to be read again with its later
			// events.
			Queue<AnalyticsActivityEvent> eventHistory = new Queue<AnalyticsActivityEvent>();
			AnalyticsDataModelDTO analyticsPayload = new AnalyticsDataModelDTO();
			ViewingSessionModelDTO currentSession = null;
			ViewingSessionModelDTO lastSession = null;


			// Cleared per run, so a later failure requeues only this run's events.
			_eventsInUpload.Clear();
			while (!_eventQueue.IsEmpty && !_cancelRequested)
			{
				var @event = _eventQueue.Dequeue();
				_eventsInUpload.Add(@event);

				if (@event.ActivityType != AnalyticsActivityType.ChannelClick)
					eventHistory.Enqueue(@event);

				switch (@event.ActivityType)
				{
					//Record event at head of queue and start tracking new viewing session
					case AnalyticsActivityType.StartViewingContent:
						// A start while a session is open closes that session at the new start's
						// time, and the history restarts with just this event.
						if (currentSession != null)
						{
							lastSession = currentSession;
							lastSession.EndedAt = @event.EventTime;
							analyticsPayload.ViewingSessions.Add(lastSession);
							eventHistory.Clear();
							eventHistory.Enqueue(@event);
						}

						currentSession = new ViewingSessionModelDTO
						{
							GroupId = @event.ChannelId,
							StartedAt = @event.EventTime,
							ContentPageId = @event.ContentPageId,
							FileBlockViews = new List<FileBlockViewModelDTO>(),
							MediaBlockViews = new List<MediaBlockViewModelDTO>()
						};

						break;

					//Wrap up tracking for this viewing session
					//Don't send analytics up until we have all events up to this point
					case AnalyticsActivityType.StopViewingContent:
						// Stop and block events with no open session cannot be attached to
						// anything, so the history is cleared and the event is dropped.
						if (currentSession == null)
						{
							eventHistory.Clear();
							break;
						}

						currentSession.EndedAt = @event.EventTime;
						analyticsPayload.ViewingSessions.Add(currentSession);
						eventHistory.Clear();

						lastSession = currentSession;
						currentSession = null;

						break;

					//Do not send analytics until we have all events up to this point
					case AnalyticsActivityType.ViewDocument:
						if (currentSession == null)
						{
							eventHistory.Clear();
							break;
						}

						currentSession.FileBlockViews.Add(new FileBlockViewModelDTO
						{
							FileBlockId = @event.BlockId,
							FileBlockSourceId = @event.FileBlockSourceId,
							ViewedAt = @event.EventTime
						});

						break;

					//Record the media source, start type, and start time
					case AnalyticsActivityType.StartPlayingMedia:
						if (currentSession == null)
						{
							eventHistory.Clear();
							break;
						}

						// Playback is taken to start at position zero, so the media view later
						// records InPoint 0 and the stop event's LastPlaybackTime as OutPoint.
						startedMediaEvent = new MediaEventParams
						{
							MediaSourceId = @event.MediaSourceId,
							LastPlaybackTime = 0
						};

						startedMediaAt = @event.EventTime;

						break;

					//Record media playback event
					case AnalyticsActivityType.StopPlayingMedia:
						if (currentSession == null)
						{
							eventHistory.Clear();
							break;
						}

						// A stop with no matching start adds nothing; after pairing, the start is
						// cleared so one start yields at most one media view.
						if (startedMediaEvent != null)
						{
							currentSession.MediaBlockViews.Add(
								new MediaBlockViewModelDTO
								{
									MediaBlockId = @event.BlockId,
									MediaSourceId = startedMediaEvent.MediaSourceId,
									StartedAt = startedMediaAt,
									EndedAt = @event.EventTime,
									InPoint = 0,
									OutPoint = @event.LastPlaybackTime
								});

							startedMediaEvent = null;
						}

						break;

					//Add channel click analytic immediately
					//This event is not tied to a viewing session
					case AnalyticsActivityType.ChannelClick:
						analyticsPayload.ChannelClicks.Add(
							new ChannelClickDTO
							{
								ChannelId = @event.ChannelId,
								VisitedAt = @event.EventTime
							});

						break;

					default:
						// Any other event type acts only when a session has closed in this run and
						// the event names a different content page than that session.
						if (lastSession == null ||
							@event.ContentPageId.Equals(lastSession.ContentPageId))
						{
							break;
						}

						lastSession.EndedAt = DateTime.UtcNow;
						analyticsPayload.ViewingSessions.Add(lastSession);
						eventHistory.Clear();
						currentSession = lastSession;
						lastSession = null;

						break;
				}
			}

			//Re-enqueue events we have history for
			_eventsInUpload.RemoveAll(eventHistory.Contains);
			while (eventHistory.Count > 0)
			{
				_eventQueue.Enqueue(eventHistory.Dequeue());
			}

			return analyticsPayload;
		}

		private async Task<bool> RefreshAnalyticsReportMessage_Handler(RefreshAnalyticsReportMessage message)
		{
			var analyticsReport = await _service.GetAnalyticsReport();
			// A null report leaves the stored state and the model untouched and answers false.
			if (analyticsReport == null)
			{
				return false;
			}

			// The report is saved before it is applied, so the model only shows a report that has
			// been stored.
			var analyticsReportState = await _analyticsReportStateStore.Restore();
			analyticsReportState.AnalyticsReport = analyticsReport;
			analyticsReportState.LastUpdated = DateTime.UtcNow;
			await _analyticsReportStateStore.Save(analyticsReportState);

			_analyticsReportModel.RestoreFromState(analyticsReportState.AnalyticsReport, analyticsReportState.LastUpdated);

			return true;
		}
	}

	/// <summary>
	/// One recorded event as held in both queues; which ids are set depends on the activity type
	/// and the method that recorded it.
	/// </summary>
	public class AnalyticsActivityEvent
	{
		public AnalyticsActivityType ActivityType { get; set; }
		public Guid ChannelId { get; set; }
		public Guid ContentPageId { get; set; }
		public DateTime EventTime { get; set; }
		public Guid BlockId { get; set; }
		public Guid FileBlockSourceId { get; set; }
		public Guid MediaSourceId { get; set; }
		public long LastPlaybackTime { get; set; }
	}

	/// <summary>
	/// Passed as param for media events; GetAnalyticsData also uses it to remember a started
	/// playback.
	/// </summary>
	internal class MediaEventParams
	{
		public Guid MediaSourceId { get; set; }
		public long LastPlaybackTime { get; set; }
	}

	internal class DocumentEventParams
	{
		public Guid FileBlockSourceId { get; set; }
	}
}
