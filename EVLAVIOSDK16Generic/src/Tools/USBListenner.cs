using System.Management;

namespace JalteVik
{
    /// <summary>
    /// Utiliser pour enregistrer des "listeners" qui vont declencher des evenements lors du plug-out d'un équipement USB
    /// </summary>
    public class USBListenner
    {
        public ManagementEventWatcher watchingObject = null;  //Déclencheur d'un évènement
        public WqlEventQuery watcherQuery = null;  //Requête de l'évènement à écouter
        public ManagementScope scope = null;  //Portée WMI de l'écoute

        /// <summary>
        /// Initialisation des oject releatifs aux evenements USB
        /// </summary>
        public USBListenner()
        {
            // Win32_USBControllerDevice lives in this namespace.
            scope = new ManagementScope(@"root\CIMV2");
            scope.Options.EnablePrivileges = true;
        }

        /// <summary>
        /// Active la detection du retrait d'un ou plusieurs appareils USB
        /// </summary>
        /// <param name="eventHandler"> methode qui sera déclenchée lors de la detection d'une plug-out </param>
        public void AddRemoveUSBHandler(EventArrivedEventHandler eventHandler)
        {
            try
            {
                // Permet de detecter la suppression d'un equipement USB
                USBWatcherSetUp("__InstanceDeletionEvent");

                // The handler is attached before Start so no early event is missed.
                watchingObject.EventArrived += eventHandler;
                watchingObject.Start();
            }
            catch (System.Exception e)
            {
                // The exception is not rethrown, so the caller only sees this console message.
                System.Console.WriteLine(e.Message);
                // Null when the setup threw before the watcher was built, so there is nothing to
                // stop.
                if (watchingObject != null)
                    watchingObject.Stop();
            }
        }

        /// <summary>
        /// Configure les ManagementObject pour mettre en place la detection USB
        /// </summary>
        /// <param name="eventType"> Type de de l'evenement a ecouter </param>
        private void USBWatcherSetUp(string eventType)
        {
            // permet de configurer le USB Listener a detecter l'evenement demande sur un equipement USB
            watcherQuery = new WqlEventQuery
            {
                EventClassName = eventType,
                WithinInterval = new System.TimeSpan(0, 0, 2),
                Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'"
            };

            // WMI polls every 2 seconds, so a removal can be reported up to 2 s late. Each call
            // replaces the watcher in this field.
            watchingObject = new ManagementEventWatcher(scope, watcherQuery);
        }
    }
}
