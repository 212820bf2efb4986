/*
 * Tests the entity base classes on small entities stored in a temporary SQLite file. PraticaProva
 * derives from ConvertedEntity and carries a FluentValidation validator, converted colour and
 * GUID-list columns, a self reference and two associations. One of those associations deletes
 * removed rows and is sorted by Ordine; RigaProva and NotaProva are the plain Entity types on the
 * other side of each. Each test opens one or more UnitOfWork instances over the data layer built
 * in the constructor, so objects committed in one unit are reloaded from the file in the next. The
 * checks cover validation errors through IDXDataErrorInfo, tracking stamps, value converters,
 * ordered collections, and whether removing related rows deletes or only unlinks them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraEditors.DXErrorProvider;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Utils;
using TormeRa.Common.ValueConverters;

namespace TormeRa.Tests.Common
{
    /// <summary>
    /// Links the entity to PraticaProvaValidator; RigaProva has no such attribute, which is why its
    /// error info stays as it was.
    /// </summary>
    [Validator(typeof(PraticaProvaValidator))]
    public class PraticaProva : ConvertedEntity<Guid>
    {
        string _titolo;
        Color _colore;
        List<Guid> _collegate;
        PraticaProva _principale;

        public PraticaProva(Session session) : base(session) { }

        /// <summary>
        /// The column holds 20 characters, the same limit the validator's MaximumLength rule
        /// enforces.
        /// </summary>
        [Size(20)]
        public string Titolo { get => _titolo; set => SetPropertyValue(nameof(Titolo), ref _titolo, value); }

        [ValueConverter(typeof(ColorValueConverter))]
        public Color Colore { get => _colore; set => SetPropertyValue(nameof(Colore), ref _colore, value); }

        /// <summary>
        /// GuidValueConverter stores the list as delimited text; the unlimited size lets long lists
        /// fit in the column.
        /// </summary>
        [ValueConverter(typeof(GuidValueConverter)), Size(SizeAttribute.Unlimited)]
        public List<Guid> Collegate { get => _collegate; set => SetPropertyValue(nameof(Collegate), ref _collegate, value); }

        public PraticaProva Principale { get => _principale; set => SetPropertyValue(nameof(Principale), ref _principale, value); }

        /// <summary>
        /// DeleteOnRemove makes a row removed from this collection be deleted rather than unlinked;
        /// SortCollection returns rows by Ordine, so rows added as 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        [Association("PraticaProva-Righe"), DeleteOnRemove, SortCollection(nameof(RigaProva.Ordine))]
        public XPCollection<RigaProva> Righe => GetCollection<RigaProva>(nameof(Righe));

        /// <summary>
        /// Without DeleteOnRemove, removing a note only clears its Pratica.
        /// </summary>
        [Association("PraticaProva-Note")]
        public XPCollection<NotaProva> Note => GetCollection<NotaProva>(nameof(Note));
    }

    public class PraticaProvaValidator : AbstractValidator<PraticaProva>
    {
        public PraticaProvaValidator()
        {
            RuleFor(x => x.Titolo).NotEmpty().WithMessage("Titolo obbligatorio");
            RuleFor(x => x.Titolo).MaximumLength(20).WithMessage("Titolo troppo lungo");
            // Must receives both the entity and the property value, so a pratica that points to
            // itself fails; the error is read under the key "Principale!Key".
            RuleFor(x => x.Principale).Must((p, principale) => principale != p).WithMessage("Una pratica non può dipendere da sé stessa");
        }
    }

    /// <summary>
    /// The association name must match the one on PraticaProva.Righe for the two ends to pair.
    /// </summary>
    public class RigaProva : Entity<Guid>
    {
        int _ordine;
        PraticaProva _pratica;

        public RigaProva(Session session) : base(session) { }

        public int Ordine { get => _ordine; set => SetPropertyValue(nameof(Ordine), ref _ordine, value); }

        [Association("PraticaProva-Righe")]
        public PraticaProva Pratica { get => _pratica; set => SetPropertyValue(nameof(Pratica), ref _pratica, value); }
    }

    /// <summary>
    /// Pairs with PraticaProva.Note through the same association name.
    /// </summary>
    public class NotaProva : Entity<Guid>
    {
        string _testo;
        PraticaProva _pratica;

        public NotaProva(Session session) : base(session) { }

        public string Testo { get => _testo; set => SetPropertyValue(nameof(Testo), ref _testo, value); }

        [Association("PraticaProva-Note")]
        public PraticaProva Pratica { get => _pratica; set => SetPropertyValue(nameof(Pratica), ref _pratica, value); }
    }

    /// <summary>
    /// Entity, TrackedEntity and ConvertedEntity through small entities stored in a SQLite file.
    /// </summary>
    public class EntityTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own database file, created by the constructor and deleted in
        /// Dispose.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), $"co2-{Guid.NewGuid():N}.sqlite");
        readonly IDataLayer _dl;

        public EntityTests()
        {
            // Builds the schema for the entity types in this assembly and returns the data layer
            // that every UnitOfWork below shares.
            _dl = XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(_file), typeof(PraticaProva).Assembly);
        }

        public void Dispose()
        {
            // The data layer is closed before its file is deleted.
            _dl.Dispose();
            File.Delete(_file);
        }

        /// <summary>
        /// Fills a fresh ErrorInfo for one property through the entity's IDXDataErrorInfo; empty
        /// text with ErrorType.None means no error.
        /// </summary>
        static ErrorInfo Errore(IDXDataErrorInfo entity, string property)
        {
            var info = new ErrorInfo();
            entity.GetPropertyError(property, info);
            return info;
        }

        [Fact]
        public void CO2_entity_base_classes_validate_track_convert_and_manage_collections()
        {
            var altra = Guid.NewGuid();
            Guid id;
            using (var uow = new UnitOfWork(_dl))
            {
                // OldId and SOldId come from the base class and are checked again after the
                // reload.
                var p = new PraticaProva(uow) { OldId = 7, SOldId = "P7", Colore = Color.Red, Collegate = new List<Guid> { altra } };

                // Validation errors through ValidatorFactory and IDXDataErrorInfo.
                var info = Errore(p, nameof(PraticaProva.Titolo));
                Assert.Equal("Titolo obbligatorio", info.ErrorText);
                Assert.Equal(ErrorType.Default, info.ErrorType);
                p.Titolo = "Ricorso";
                info = Errore(p, nameof(PraticaProva.Titolo));
                Assert.Equal("", info.ErrorText);
                Assert.Equal(ErrorType.None, info.ErrorType);

                // The rows are added out of order; the reload checks that they come back sorted.
                foreach (var ordine in new[] { 3, 1, 2 })
                {
                    p.Righe.Add(new RigaProva(uow) { Ordine = ordine });
                }
                p.Note.Add(new NotaProva(uow) { Testo = "nota" });
                Assert.True(p.IsNew);
                // The creator stamp is already set while the object is new, before any commit.
                Assert.Equal("SYSTEM", p.CreatedBy);
                uow.CommitChanges();
                id = p.Id;
                Assert.NotEqual(Guid.Empty, id);
            }

            using (var uow = new UnitOfWork(_dl))
            {
                // A new unit of work, so the object is read back from the file rather than reused
                // from memory.
                var p = uow.GetObjectByKey<PraticaProva>(id);
                Assert.False(p.IsNew);
                Assert.Equal(new[] { 1, 2, 3 }, p.Righe.Select(r => r.Ordine));
                Assert.Equal(7, p.OldId);
                Assert.Equal("P7", p.SOldId);

                // TrackedEntity stamps, in UTC, by the current user.
                Assert.Equal("SYSTEM", p.UpdatedBy);
                Assert.True(p.Updated >= p.Created);
                Assert.Equal(p.Updated, p.LastEdit);
                Assert.True((DateTime.UtcNow - p.Created).TotalMinutes < 5);

                // Colour stored as ARGB, GUID list as text.
                Assert.Equal(Color.Red.ToArgb(), p.Colore.ToArgb());
                Assert.Equal(new[] { altra }, p.Collegate);

                // [DeleteOnRemove] rows are deleted when removed; the other collection only unlinks.
                p.RimuoviRelazione(p.Righe);
                p.RimuoviRelazione(p.Note);
                uow.CommitChanges();
            }

            using (var uow = new UnitOfWork(_dl))
            {
                Assert.Empty(new XPCollection<RigaProva>(uow));
                var nota = new XPCollection<NotaProva>(uow).Single();
                Assert.Null(nota.Pratica);
            }
        }

        [Fact]
        public void Errors_join_every_failed_rule_and_editor_keys_use_the_reference_rules()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // An empty title fails only NotEmpty; the 21-character title below, one past the
                // limit, fails only MaximumLength.
                var p = new PraticaProva(uow) { Titolo = "" };
                Assert.Equal("Titolo obbligatorio", Errore(p, "Titolo").ErrorText);
                p.Titolo = new string('x', 21);
                Assert.Equal("Titolo troppo lungo", Errore(p, "Titolo").ErrorText);

                p.Principale = p;
                // A reference property's error is looked up under its name plus "!Key".
                Assert.Equal("Una pratica non può dipendere da sé stessa", Errore(p, "Principale!Key").ErrorText);

                // Only the asked property is checked.
                Assert.Equal("", Errore(p, "Colore").ErrorText);
            }
        }

        [Fact]
        public void Entities_without_a_validator_leave_the_error_untouched()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var info = new ErrorInfo { ErrorText = "prima" };
                new RigaProva(uow).GetPropertyError(nameof(RigaProva.Ordine), info);
                Assert.Equal("prima", info.ErrorText);
            }
        }

        [Fact]
        public void Tracked_user_is_cut_to_the_column_size_and_stamps_follow_the_current_user()
        {
            // CurrentUser is static, so the old value is saved here and restored in finally to
            // keep other tests unaffected.
            var utente = TrackingSettings.CurrentUser;
            try
            {
                TrackingSettings.CurrentUser = new string('u', 60);
                using (var uow = new UnitOfWork(_dl))
                {
                    var p = new PraticaProva(uow) { Titolo = "Lungo" };
                    // The 60-character user is cut to 50 characters.
                    Assert.Equal(50, p.CreatedBy.Length);
                    TrackingSettings.CurrentUser = "mrossi";
                    uow.CommitChanges();
                    // UpdatedBy takes the user current at commit, not at creation, so the change
                    // just before the commit shows up.
                    Assert.Equal("mrossi", p.UpdatedBy);
                }
            }
            finally
            {
                TrackingSettings.CurrentUser = utente;
            }
        }

        [Fact]
        public void KeepCollectionOnDeleting_makes_removal_only_unlink()
        {
            Guid id;
            using (var uow = new UnitOfWork(_dl))
            {
                var p = new PraticaProva(uow) { Titolo = "Tiene" };
                p.Righe.Add(new RigaProva(uow) { Ordine = 1 });
                uow.CommitChanges();
                id = p.Id;
            }

            using (var uow = new UnitOfWork(_dl))
            {
                var p = uow.GetObjectByKey<PraticaProva>(id);
                // Called on the reloaded object before removal, it overrides DeleteOnRemove for
                // Righe, so the row survives with a null Pratica.
                p.KeepCollectionOnDeleting(nameof(PraticaProva.Righe));
                p.RimuoviRelazione(p.Righe);
                uow.CommitChanges();
            }

            using (var uow = new UnitOfWork(_dl))
            {
                Assert.Null(new XPCollection<RigaProva>(uow).Single().Pratica);
            }
        }

        [Fact]
        public void Value_converters_keep_only_what_they_can_read_back()
        {
            var guids = new GuidValueConverter();
            var a = Guid.NewGuid();
            // Pieces that are not GUIDs are dropped, so a braced GUID plus "non-guid" reads back
            // as a one-element list.
            Assert.Equal(new[] { a }, (List<Guid>)guids.ConvertFromStorageType($"{a:B}{GuidValueConverter.Delimiter}non-guid"));
            // A null stored value gives an empty list rather than null.
            Assert.Empty((List<Guid>)guids.ConvertFromStorageType(null));
            // An empty list is stored as an empty string.
            Assert.Equal("", guids.ConvertToStorageType(new List<Guid>()));

            var colori = new ColorValueConverter();
            // Colours are stored as ARGB integers; Color.Red gives -65536.
            Assert.Equal(-65536, colori.ConvertToStorageType(Color.Red));
            // A value that is not a Color stores as null.
            Assert.Null(colori.ConvertToStorageType("red"));
            // The colour read back does not compare equal to Color.Red under Color's equality,
            // which is why the entity test compares ToArgb values.
            Assert.NotEqual(Color.Red, colori.ConvertFromStorageType(-65536));
        }
    }
}
