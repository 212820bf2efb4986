/*
 * Adds audit stamps to every entity that derives from it. AfterConstruction runs for newly created
 * objects and sets Created in UTC plus CreatedBy from the process-wide
 * TrackingSettings.CurrentUser. OnSaving calls the base first, so Entity's new-object snapshot is
 * taken, then sets Updated and UpdatedBy on every save, the first one included. These values are
 * assigned through SetPropertyValue, so they also land among the tracked changes.
 */
using System;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using DevExpress.Xpo;

namespace TormeRa.Common
{
    public abstract class TrackedEntity<TKeyType> : Entity<TKeyType>
    {
        private string _createdBy;
        private DateTime _created;
        private string _updatedBy;
        private DateTime _updated;

        protected TrackedEntity() : base() { }
        protected TrackedEntity( Session session ) : base( session ) { }

        [Size( 50 )]
        public string CreatedBy {
            get => _createdBy;
            set {
                // Passed through SafeSubstring(0, 50) before storing, to fit the Size(50) column.
                value = value.SafeSubstring( 0, 50 );
                SetPropertyValue( "CreatedBy", ref _createdBy, value );
            }
        }

        public DateTime Created {
            get => _created;
            set => SetPropertyValue( "Created", ref _created, value );
        }

        [Size( 50 )]
        public string UpdatedBy {
            get => _updatedBy;
            set => SetPropertyValue( "UpdatedBy", ref _updatedBy, value );
        }

        public DateTime Updated {
            get => _updated;
            set => SetPropertyValue( "Updated", ref _updated, value );
        }

        /// <summary>
        /// Computed on each read from Created and Updated through DateUtils.GetMax; it has no field
        /// and no setter.
        /// </summary>
        public DateTime LastEdit => DateUtils.GetMax( this.Created, this.Updated );

        public override void AfterConstruction() {
            base.AfterConstruction();

            this.Created = DateTime.UtcNow;
            this.CreatedBy = TrackingSettings.CurrentUser;
        }
        protected override void OnSaving() {
            base.OnSaving();

            this.Updated = DateTime.UtcNow;
            this.UpdatedBy = TrackingSettings.CurrentUser;
        }
    }

    public static class TrackingSettings {
        /// <summary>
        /// Mutable static shared by the whole process; "SYSTEM" is stamped until something assigns
        /// a user.
        /// </summary>
        public static string CurrentUser = "SYSTEM";
    }
}
