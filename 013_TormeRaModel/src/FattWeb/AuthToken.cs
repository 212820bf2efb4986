/*
 * Holds one issued authentication token as an XPO entity. It records the owning user id, the
 * payload and signature text, an active flag, an optional token type, insertion and expiry times,
 * and the client user agent. With no Persistent attribute, XPO maps it by its class name. Nothing
 * here compares DataScadenza with the clock or clears Active, so expiry and revocation depend on
 * callers setting these values.
 */
using TormeRa.Common;
using TormeRa.Common.Enums.FattWeb;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;
using System.Web;

namespace TormeRa.Model.FattWeb
{
  [Validator(typeof(AuthTokenValidator))]
  public class AuthToken : TrackedEntity<Guid>
  {
    #region Constructors

    public AuthToken() : base() { }
    public AuthToken(Session session) : base(session) { }

    #endregion Constructors

    #region Fields

    Guid _userId;
    string _tokenPayload;
    string _tokenSignature;
    bool _active;
    AuthTokenType? _type;
    DateTime _dataInserimento;
    DateTime _dataScadenza;
    string _userAgent;
    #endregion Fields

    #region Properties

    public Guid UserId
    {
      get { return _userId; }
      set { SetPropertyValue(nameof(UserId), ref _userId, value); }
    }
    /// <summary>
    /// TokenPayload is limited to 200 characters by its column; TokenSignature has no Size and so
    /// takes XPO's default string length.
    /// </summary>
    [Size(200)]
    [DisplayName("TokenPayload")]
    public string TokenPayload
    {
      get { return _tokenPayload; }
      set { SetPropertyValue(nameof(TokenPayload), ref _tokenPayload, value); }
    }
    public string TokenSignature
    {
      get { return _tokenSignature; }
      set { SetPropertyValue(nameof(TokenSignature), ref _tokenSignature, value); }
    }
    public bool Active
    {
      get { return _active; }
      set { SetPropertyValue(nameof(Active), ref _active, value); }
    }
    public AuthTokenType? Type
    {
      get { return _type; }
      set { SetPropertyValue(nameof(Type), ref _type, value); }
    }
    public DateTime DataInserimento
    {
      get { return _dataInserimento; }
      set { SetPropertyValue(nameof(DataInserimento), ref _dataInserimento, value); }
    }
    public DateTime DataScadenza
    {
      get { return _dataScadenza; }
      set { SetPropertyValue(nameof(DataScadenza), ref _dataScadenza, value); }
    }
    public string UserAgent
    {
      get { return _userAgent; }
      set { SetPropertyValue(nameof(UserAgent), ref _userAgent, value); }
    }
    #endregion Properties
  }
}
