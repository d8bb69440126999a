using System;

#region Eventi

namespace DorraLor.FPQuality.Events
{
	/// <summary>
	/// Possibili reazioni degli eventi alla gestione.
	/// </summary>
	internal class EventsProxy
	{
		/// <summary>
		/// This is the only instance, created once when the type is initialised. Every publisher
		/// and subscriber in the process meets here. Because the instance lives for the whole
		/// application, it keeps a reference to every subscribed handler, and so to that handler's
		/// target object. A form that subscribes stays reachable until it unsubscribes.
		/// </summary>
		private static readonly EventsProxy _manager = new EventsProxy();

		#region Eventi

		/// <summary>
		/// Evento accettazione anagrafica di qualità lavoro.
		/// </summary>
		public event JobQualityAccountEventHandler AccountAccepted;

		/// <summary>
		/// Evento cancellazione anagrafica di qualità lavoro.
		/// </summary>
		public event JobQualityAccountEventHandler AccountDeleted;

		/// <summary>
		/// Evento accettazione mansione ruolo qualità.
		/// </summary>
		public event JobQualityCheckEventHandler CheckAccepted;

		/// <summary>
		/// Evento cancellazione mansione ruolo qualità.
		/// </summary>
		public event JobQualityCheckEventHandler CheckDeleted;

		/// <summary>
		/// Evento accettazione caratteristica controllo qualità.
		/// </summary>
		public event JobQualityFeatureEventHandler FeatureAccepted;

		/// <summary>
		/// Evento cancellazione caratteristica controllo qualità.
		/// </summary>
		public event JobQualityFeatureEventHandler FeatureDeleted;

		/// <summary>
		/// Evento accettazione riferimento controllo qualità.
		/// </summary>
		public event JobQualityDocumentEventHandler ReferenceAccepted;

		/// <summary>
		/// Evento cancellazione riferimento controllo qualità.
		/// </summary>
		public event JobQualityDocumentEventHandler ReferenceDeleted;

		/// <summary>
		/// Evento accettazione anagrafica di qualità processo.
		/// </summary>
		public event JobQualityAcceptanceEventHandler AcceptanceAccepted;

		/// <summary>
		/// Evento cancellazione anagrafica di qualità processo.
		/// </summary>
		public event JobQualityAcceptanceEventHandler AcceptanceDeleted;

		/// <summary>
		/// Evento accettazione campionamento di qualità lavoro.
		/// </summary>
		public event JobQualitySamplingEventHandler SamplingAccepted;

		/// <summary>
		/// Evento cancellazione campionamento di qualità lavoro.
		/// </summary>
		public event JobQualitySamplingEventHandler SamplingDeleted;

		/// <summary>
		/// Evento accettazione utilizzo ausilio.
		/// </summary>
		public event JobQualityUtensilEventHandler UtensilAccepted;

		/// <summary>
		/// Evento cancellazione utilizzo ausilio.
		/// </summary>
		public event JobQualityUtensilEventHandler UtensilDeleted;

		/// <summary>
		/// Evento accettazione fase di qualità lavoro.
		/// </summary>
		public event JobQualityPhaseEventHandler PhaseAccepted;

		/// <summary>
		/// Evento cancellazione fase di qualità lavoro.
		/// </summary>
		public event JobQualityPhaseEventHandler PhaseDeleted;

		/// <summary>
		/// Evento accettazione direttiva di qualità.
		/// </summary>
		public event JobQualityPlanEventHandler PlanAccepted;

		/// <summary>
		/// Evento cancellazione direttiva di qualità.
		/// </summary>
		public event JobQualityPlanEventHandler PlanDeleted;

		/// <summary>
		/// Evento accettazione non conformità registrata.
		/// </summary>
		public event JobQualityNonconformityEventHandler NonconformityAccepted;

		/// <summary>
		/// Evento cancellazione non conformità registrata.
		/// </summary>
		public event JobQualityNonconformityEventHandler NonconformityDeleted;

		/// <summary>
		/// Evento accettazione soluzione non conformità qualità.
		/// </summary>
		public event JobQualityNonconformitySolutionEventHandler NonconformitySolutionAccepted;

		/// <summary>
		/// Evento cancellazione soluzione non conformità qualità.
		/// </summary>
		public event JobQualityNonconformitySolutionEventHandler NonconformitySolutionDeleted;

		/// <summary>
		/// Evento richiamata dll driver DLK.
		/// </summary>
		public event EventHandler DLKDriverInvoked;

		#endregion

		/// <summary>
		/// Gestore unico degli eventi.
		/// </summary>
		internal static EventsProxy Manager
		{
			// There is no setter, and the constructor is private. Code outside this class
			// therefore cannot replace the hub or make a second one that would hold its own
			// separate handler lists.
			get
			{
				// This always returns the same object. Subscriptions made through one call to
				// Manager are seen by raises made through any other call.
				return _manager;
			}
		}

		/// <summary>
		/// Costruttore predefinito (privato).
		/// </summary>
		private EventsProxy()
		{
		}

		#region Metodi

		#region Accettazione e cancellazione

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una anagrafica di qualità lavoro associata alla available.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseAccountAccepted(object sender, JobQualityAccountEventArgs e)
		{
			// Handlers run synchronously on the caller's thread, in the order they subscribed,
			// before this method returns. If a handler throws, the exception reaches the code that
			// raised the event, and any handlers after it are not called. The raise methods below
			// all follow this same pattern.
			if (AccountAccepted != null) AccountAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una anagrafica di qualità lavoro associata alla available.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseAccountDeleted(object sender, JobQualityAccountEventArgs e)
		{
			// When nothing is subscribed the check skips the call, so raising an event with no
			// listeners does nothing and does not throw.
			if (AccountDeleted != null) AccountDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una mansione del ruolo responsabile di qualità di lavoro.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseCheckAccepted(object sender, JobQualityCheckEventArgs e)
		{
			// The arguments object is passed as is to every handler. If one handler changes it,
			// later handlers see the changed values.
			if (CheckAccepted != null) CheckAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una mansione del ruolo responsabile di qualità di lavoro.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseCheckDeleted(object sender, JobQualityCheckEventArgs e)
		{
			// Like every method here, this does not check sender or e. Whatever the caller passes,
			// including null, is handed on unchanged.
			if (CheckDeleted != null) CheckDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una caratteristica di un controllo destinata agli ausili.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseFeatureAccepted(object sender, JobQualityFeatureEventArgs e)
		{
			if (FeatureAccepted != null) FeatureAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una caratteristica di un controllo destinata agli ausili.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseFeatureDeleted(object sender, JobQualityFeatureEventArgs e)
		{
			if (FeatureDeleted != null) FeatureDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di un riferimento al controllo di una commessa.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver riferimento controllo.</param>
		public void RaiseDocumentAccepted(object sender, JobQualityDocumentEventArgs e)
		{
			// This method is named after documents but raises ReferenceAccepted. Subscribers must
			// attach to ReferenceAccepted to receive what RaiseDocumentAccepted sends.
			if (ReferenceAccepted != null) ReferenceAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di un riferimento al controllo di una commessa.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver riferimento controllo.</param>
		public void RaiseDocumentDeleted(object sender, JobQualityDocumentEventArgs e)
		{
			// This is paired with ReferenceDeleted in the same way: RaiseDocumentDeleted reaches
			// only handlers attached to ReferenceDeleted.
			if (ReferenceDeleted != null) ReferenceDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una anagrafica di qualità di processo.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità processo.</param>
		public void RaiseAcceptanceAccepted(object sender, JobQualityAcceptanceEventArgs e)
		{
			// Acceptance records have their own accepted and deleted pair. Subscribing to
			// AccountAccepted does not deliver these notifications.
			if (AcceptanceAccepted != null) AcceptanceAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una anagrafica di qualità di processo.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità di processo.</param>
		public void RaiseAcceptanceDeleted(object sender, JobQualityAcceptanceEventArgs e)
		{
			if (AcceptanceDeleted != null) AcceptanceDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di un campionamento di qualità di lavoro.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseSamplingAccepted(object sender, JobQualitySamplingEventArgs e)
		{
			if (SamplingAccepted != null) SamplingAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di un campionamento di qualità di lavoro.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseSamplingDeleted(object sender, JobQualitySamplingEventArgs e)
		{
			if (SamplingDeleted != null) SamplingDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione del riferimento di utilizzo di un ausilio.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseUtensilAccepted(object sender, JobQualityUtensilEventArgs e)
		{
			if (UtensilAccepted != null) UtensilAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione del riferimento di utilizzo di un ausilio.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseUtensilDeleted(object sender, JobQualityUtensilEventArgs e)
		{
			if (UtensilDeleted != null) UtensilDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una fase di qualità di lavoro.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaisePhaseAccepted(object sender, JobQualityPhaseEventArgs e)
		{
			// Phase and plan events are raised only when a caller invokes these methods. This
			// class does not raise anything by itself.
			if (PhaseAccepted != null) PhaseAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una fase di qualità di lavoro.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaisePhaseDeleted(object sender, JobQualityPhaseEventArgs e)
		{
			if (PhaseDeleted != null) PhaseDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una direttiva di qualità.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaisePlanAccepted(object sender, JobQualityPlanEventArgs e)
		{
			if (PlanAccepted != null) PlanAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una direttiva di qualità.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaisePlanDeleted(object sender, JobQualityPlanEventArgs e)
		{
			if (PlanDeleted != null) PlanDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una non conformità di qualità.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseNonconformityAccepted(object sender, JobQualityNonconformityEventArgs e)
		{
			if (NonconformityAccepted != null) NonconformityAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una non conformità di qualità.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseNonconformityDeleted(object sender, JobQualityNonconformityEventArgs e)
		{
			// The deletion notice reaches handlers after the caller decides to raise it. This
			// class does not decide whether the record still exists when handlers run.
			if (NonconformityDeleted != null) NonconformityDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di accettazione di una soluzione di una non conformità di qualità.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseNonconformitySolutionAccepted(object sender, JobQualityNonconformitySolutionEventArgs e)
		{
			// Solution events are separate from NonconformityAccepted. A listener that needs both
			// the nonconformity and its solutions must subscribe to both events.
			if (NonconformitySolutionAccepted != null) NonconformitySolutionAccepted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di cancellazione di una soluzione di una non conformità di qualità.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver caratteristica qualità lavoro.</param>
		public void RaiseNonconformitySolutionDeleted(object sender, JobQualityNonconformitySolutionEventArgs e)
		{
			// Deleting a solution raises only this event. It does not raise NonconformityDeleted
			// as well.
			if (NonconformitySolutionDeleted != null) NonconformitySolutionDeleted(sender, e);
		}

		/// <summary>
		/// Richiama la gestione dell'evento di invocazione della dll driver DLK.
		/// </summary>
		/// <param name="sender">Sorgente.</param>
		/// <param name="e">Driver DLK.</param>
		public void RaiseDLKDriverInvoked(object sender, EventArgs e)
		{
			// This event uses the plain EventHandler signature, so handlers receive only sender
			// and the base EventArgs. Any driver details must come from sender or from a derived
			// EventArgs that the handler casts itself.
			if (DLKDriverInvoked != null) DLKDriverInvoked(sender, e);
		}

		#endregion

		#endregion
	}

}
#endregion
