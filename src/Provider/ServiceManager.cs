/*
 * Wraps the mobile app's calls to one backend: a base address fixed at construction, a token
 * request, and many JSON endpoints under api/apiTest. LoginAsync posts form credentials and
 * returns the access token string. Every other method gets a fresh client from GetClient, which
 * attaches Settings.AccessToken as a bearer header, so the token must be stored in Settings before
 * those methods are called. GET methods read the body with GetStringAsync, and POST methods send a
 * model serialized as JSON; both deserialize the reply into a Result or Result<T> wrapper. The
 * only state kept between calls is the base address.
 */
using MobileApp.Helpers;
using MobileApp.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace MobileApp.Provider
{
    public class ServiceManager
    {
        /// <summary>
        /// Default base address, kept unless Settings.ConnectionUrl is set. Every endpoint path is
        /// appended to it by plain string concatenation, so the value must end with a slash or the
        /// path runs into the host part.
        /// </summary>
        private readonly string _url = "https://prod.hrportal.example/";

        public ServiceManager()
        {
            // A non-empty ConnectionUrl replaces the default. The choice is made once, here, so a
            // later change to Settings only reaches instances created after it.
            if (Settings.ConnectionUrl != "")
            {
                _url = Settings.ConnectionUrl;
            }
        }

        /// <summary>
        /// Builds a new client for each request and reads Settings.AccessToken at that moment, so a
        /// token stored after login is used by the next call without recreating this object.
        /// </summary>
        private HttpClient GetClient()
        {
            HttpClientHandler httpClientHandler = new HttpClientHandler();

            HttpClient client = new HttpClient(httpClientHandler);

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.AccessToken);

            return client;
        }

        #region Login

        /// <summary>
        /// Requests a token with the OAuth password grant: the three fields are sent form-encoded
        /// to the Token path, and the access_token property of the JSON reply is returned.
        /// </summary>
        public async Task<string> LoginAsync(string userName, string password)
        {
            var paramArray = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("userName", userName),
                new KeyValuePair<string, string>("password", password),
                new KeyValuePair<string, string>("grant_type", "password"),
            };


            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, _url + "Token");
            req.Content = new FormUrlEncodedContent(paramArray);
            // Uses its own client instead of GetClient, so no Authorization header travels with
            // the credentials.
            HttpClientHandler httpClientHandler = new HttpClientHandler();
            HttpClient client = new HttpClient(httpClientHandler);

            // SendAsync does not throw on an error status, so the body is parsed whatever the
            // status is.
            HttpResponseMessage response = await client.SendAsync(req);
            var result = await response.Content.ReadAsStringAsync();

            dynamic jsonResult = JsonConvert.DeserializeObject(result);
            // A reply object without an access_token property yields null here instead of an
            // exception, so callers must check the returned token.
            string token = ((JObject)jsonResult).Value<string>("access_token");
            return token;
        }

        #endregion Login

        /// <summary>
        /// GetStringAsync throws HttpRequestException on a non-success status, so a rejected or
        /// expired token surfaces as an exception here and in every other GET method, not as a
        /// Result.
        /// </summary>
        public async Task<Result<MobileProfile>> GetProfile()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/Get");

            return JsonConvert.DeserializeObject<Result<MobileProfile>>(result);
        }

        /// <summary>
        /// The reply body is discarded. A call signals failure only through the exception
        /// GetStringAsync throws on a non-success status. The id string is appended to the path as
        /// is, without escaping.
        /// </summary>
        public async Task CheckCellPhoneId(string id)
        {
            var client = GetClient();
            await client.GetStringAsync(_url + "api/apiTest/CheckCellPhoneId/" + id);
        }

        #region Mesajlar

        /// <summary>
        /// Takes no parameters and deserializes the reply straight into the wrapped collection
        /// type, so the server's JSON has to match the shape of
        /// Result&lt;IEnumerable&lt;PersonelMesaj&gt;&gt;.
        /// </summary>
        public async Task<Result<IEnumerable<PersonelMesaj>>> PersonelMesaj()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/PersonelMesajlar");

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelMesaj>>>(result);
        }

        /// <summary>
        /// Sends a GET with mesajId as the last path segment, and returns the server's Result. For
        /// example, id 42 requests api/apiTest/MesajSil/42.
        /// </summary>
        public async Task<Result> MesajSil(int mesajId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/MesajSil/" + mesajId);

            return JsonConvert.DeserializeObject<Result>(result);
        }

        /// <summary>
        /// messageType goes into the path the same way, so 3 becomes api/apiTest/OkunduYap/3.
        /// </summary>
        public async Task<Result> OkunduYap(int messageType)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/OkunduYap/" + messageType);

            return JsonConvert.DeserializeObject<Result>(result);
        }

        #endregion Mesajlar

        #region Talep Onayla Reddet
        /// <summary>
        /// approvalActionId becomes the last path segment, and the reply is a Result holding a
        /// sequence of ApprovalActionDetail items.
        /// </summary>
        public async Task<Result<IEnumerable<ApprovalActionDetail>>> GetApprovalActionDetails(int approvalActionId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetApprovalActionDetails/" + approvalActionId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<ApprovalActionDetail>>>(result);
        }

        /// <summary>
        /// JsonConvert.DefaultSettings is invoked here, not just read, so it must be assigned
        /// before this or any other POST method runs, or the call throws NullReferenceException.
        /// </summary>
        public async Task<Result> OnaylaReddet(MobileApprovalResult approval)
        {
            var client = GetClient();
            var postObject = JsonConvert.SerializeObject(approval, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            // StringContent sends UTF-8 text. Replacing its header with a bare application/json
            // media type drops the charset parameter the default header would carry.
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            // PostAsync does not throw on an error status, so an error reply body is deserialized
            // as a Result too. A body that is not JSON makes DeserializeObject throw, and an empty
            // body yields null.
            var response = await client.PostAsync(_url + "api/apiTest/OnayRed/", content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result>(result);
        }
        #endregion Talep Onayla Reddet

        #region Izin Talep

        public async Task<Result<MobileIzin>> GetMobileIzin()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetIzinInfo");

            return JsonConvert.DeserializeObject<Result<MobileIzin>>(result);
        }

        /// <summary>
        /// ozelIzinKontrolEt only picks the endpoint; the JSON body is the same either way. False
        /// posts to api/apiTest/IzinKaydet/ and true posts to api/apiTest/IzinKaydetOzelKontrol/.
        /// </summary>
        public async Task<Result> IzinTalep(PersonelIzin personelIzin, bool ozelIzinKontrolEt)
        {
            var client = GetClient();
            var postObject = JsonConvert.SerializeObject(personelIzin, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var kaydetUrl = "api/apiTest/IzinKaydet/";
            if (ozelIzinKontrolEt)
            {
                kaydetUrl = "api/apiTest/IzinKaydetOzelKontrol/";
            }
            var response = await client.PostAsync(_url + kaydetUrl, content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result>(result);
        }


        /// <summary>
        /// GetGecmisIzinList and GetIzinTalepList below share the PersonelIzin item type and differ
        /// only in endpoint: GetGecmisIzinler here, GetOnaydaIzinler there.
        /// </summary>
        public async Task<Result<IEnumerable<PersonelIzin>>> GetGecmisIzinList()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetGecmisIzinler");

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelIzin>>>(result);
        }

        public async Task<Result<IEnumerable<PersonelIzin>>> GetIzinTalepList()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetOnaydaIzinler");

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelIzin>>>(result);
        }

        /// <summary>
        /// Posts the whole PersonelIzin rather than an id and reads back a Result&lt;double&gt;.
        /// The number deserializes into a double whether the JSON writes it as 5 or 5.5.
        /// </summary>
        public async Task<Result<double>> GetKalanOzelHakedis(PersonelIzin personelIzin)
        {
            var client = GetClient();
            var postObject = JsonConvert.SerializeObject(personelIzin, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(_url + "api/apiTest/GetKalanOzelHakedis/", content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result<double>>(result);
        }
        #endregion Izin Talep

        #region Fazla Mesai

        /// <summary>
        /// Plain GET with no parameters, returning one FazlaMesaiDto wrapped in a Result.
        /// </summary>
        public async Task<Result<FazlaMesaiDto>> GetFazlaMesaiInfo()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetFazlaMesaiInfo");

            return JsonConvert.DeserializeObject<Result<FazlaMesaiDto>>(result);
        }

        /// <summary>
        /// Same JSON POST pattern as OnaylaReddet, sending the FazlaMesaiTalep model to the
        /// FazlaMesaiTalep endpoint, so it also depends on JsonConvert.DefaultSettings being
        /// assigned.
        /// </summary>
        public async Task<Result> FazlaMesaiTalep(FazlaMesaiTalep fazlaMesaiTalep)
        {
            var client = GetClient();
            var postObject = JsonConvert.SerializeObject(fazlaMesaiTalep, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(_url + "api/apiTest/FazlaMesaiTalep/", content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result>(result);
        }

        /// <summary>
        /// The two list methods that follow both return FazlaMesaiTalep items and differ only in
        /// endpoint: GetGecmisFazlaMesailer here, GetOnaydaFazlaMesailerList in the next one.
        /// </summary>
        public async Task<Result<IEnumerable<FazlaMesaiTalep>>> GetGecmisFazlaMesailer()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetGecmisFazlaMesailer");

            return JsonConvert.DeserializeObject<Result<IEnumerable<FazlaMesaiTalep>>>(result);
        }

        public async Task<Result<IEnumerable<FazlaMesaiTalep>>> GetFazlaMesaiTalepList()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetOnaydaFazlaMesailerList");

            return JsonConvert.DeserializeObject<Result<IEnumerable<FazlaMesaiTalep>>>(result);
        }

        #endregion Fazla Mesai

        #region Personel Rehberi

        /// <summary>
        /// Takes no filter and returns every entry the GetPersonelList endpoint sends back.
        /// SearchPersonelByName below narrows by text through the path instead.
        /// </summary>
        public async Task<Result<IEnumerable<MobileProfile>>> GetPersonelList()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelList");

            return JsonConvert.DeserializeObject<Result<IEnumerable<MobileProfile>>>(result);
        }

        public async Task<Result<IEnumerable<MobileProfile>>> SearchPersonelByName(string searchText)
        {
            var client = GetClient();
            // searchText is escaped as one path segment, so slashes or '?' stay part of the
            // text. An empty string requests the bare SearchPersonelByName/ path.
            var result = await client.GetStringAsync(_url + "api/apiTest/SearchPersonelByName/" + Uri.EscapeDataString(searchText));

            return JsonConvert.DeserializeObject<Result<IEnumerable<MobileProfile>>>(result);
        }

        /// <summary>
        /// personelId becomes the last path segment. Each GetPersonel method from here to the end
        /// of this region repeats that pattern with its own endpoint and result type; for example,
        /// id 7 requests api/apiTest/GetPersonelNufus/7.
        /// </summary>
        public async Task<Result<PersonelNufus>> GetPersonelNufus(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelNufus/" + personelId);

            return JsonConvert.DeserializeObject<Result<PersonelNufus>>(result);
        }

        public async Task<Result<PersonelIletisim>> GetPersonelIletisim(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelIletisim/" + personelId);

            return JsonConvert.DeserializeObject<Result<PersonelIletisim>>(result);
        }

        public async Task<Result<IEnumerable<PersonelAkraba>>> GetPersonelAkraba(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelAkraba/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelAkraba>>>(result);
        }

        public async Task<Result<IEnumerable<PersonelCocuk>>> GetPersonelCocuk(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelCocuk/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelCocuk>>>(result);
        }

        public async Task<Result<IEnumerable<PersonelOkul>>> GetPersonelOkul(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelOkul/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelOkul>>>(result);
        }

        /// <summary>
        /// The endpoint name and the item type differ: GetPersonelDil is deserialized into
        /// PersonelYabanciDil items.
        /// </summary>
        public async Task<Result<IEnumerable<PersonelYabanciDil>>> GetPersonelDil(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelDil/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelYabanciDil>>>(result);
        }

        /// <summary>
        /// The GetPersonelIlac endpoint is deserialized into PersonelAcilIlac items.
        /// </summary>
        public async Task<Result<IEnumerable<PersonelAcilIlac>>> GetPersonelIlac(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelIlac/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelAcilIlac>>>(result);
        }

        /// <summary>
        /// The GetPersonelUlasim endpoint is deserialized into PersonelAcilUlasim items.
        /// </summary>
        public async Task<Result<IEnumerable<PersonelAcilUlasim>>> GetPersonelUlasim(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetPersonelUlasim/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<PersonelAcilUlasim>>>(result);
        }
        #endregion Personel Rehberi

        #region Bordro

        /// <summary>
        /// Both methods in this region put an int as the last path segment, and they differ in
        /// which id it is: personelId here, bordroId in GetBordroBasimById.
        /// </summary>
        public async Task<Result<IEnumerable<Bordro>>> GetBordroList(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetBordroList/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<Bordro>>>(result);
        }


        public async Task<Result<BordroBasimDto>> GetBordroBasimById(int bordroId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetBordroBasimById/" + bordroId);

            return JsonConvert.DeserializeObject<Result<BordroBasimDto>>(result);
        }
        #endregion Bordro

        #region Belge

        /// <summary>
        /// personelId is appended to the path, and the reply lists BelgeTanim items.
        /// </summary>
        public async Task<Result<IEnumerable<BelgeTanim>>> GetBelgeList(int personelId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetBelgeList/" + personelId);

            return JsonConvert.DeserializeObject<Result<IEnumerable<BelgeTanim>>>(result);
        }

        /// <summary>
        /// The method name and the endpoint differ: this posts the model to
        /// api/apiTest/MobilBelgeTalep/.
        /// </summary>
        public async Task<Result> BelgeTalepEt(MobilBelgeTalep mobilBelgeTalep)
        {
            var client = GetClient();
            var postObject = JsonConvert.SerializeObject(mobilBelgeTalep, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(_url + "api/apiTest/MobilBelgeTalep/", content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result>(result);
        }

        /// <summary>
        /// belgeId is appended to the path, and the reply holds a single MobilBelgeTalep.
        /// </summary>
        public async Task<Result<MobilBelgeTalep>> GetBelgeTalep(int belgeId)
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetBelgeTalep/" + belgeId);

            return JsonConvert.DeserializeObject<Result<MobilBelgeTalep>>(result);
        }
        /// <summary>
        /// Same JSON POST pattern as OnaylaReddet, but it posts a BelgeTalepEditDto to
        /// api/apiTest/BelgeOnaylaReddet/.
        /// </summary>
        public async Task<Result> BelgeOnaylaReddet(BelgeTalepEditDto approval)
        {
            var client = GetClient();
            var postObject = JsonConvert.SerializeObject(approval, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(_url + "api/apiTest/BelgeOnaylaReddet/", content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result>(result);
        }


        #endregion Belge

        #region Raporlar

        /// <summary>
        /// Takes no parameters and returns one GrafikRaporDto wrapped in a Result.
        /// </summary>
        public async Task<Result<GrafikRaporDto>> DemografikRapor()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/DemografikRapor");

            return JsonConvert.DeserializeObject<Result<GrafikRaporDto>>(result);
        }

        #endregion Raporlar

        #region Etkinlikler

        public async Task<Result<IEnumerable<MobileEtkinlik>>> GetEtkinlikList()
        {
            var client = GetClient();
            var result = await client.GetStringAsync(_url + "api/apiTest/GetEtkinlikList");

            return JsonConvert.DeserializeObject<Result<IEnumerable<MobileEtkinlik>>>(result);
        }

        #endregion Etkinlikler

        #region PersonelKonum

        /// <summary>
        /// Posts the PersonelKonum as JSON and returns the non-generic Result parsed from the
        /// reply, whatever the HTTP status.
        /// </summary>
        public async Task<Result> KonumKaydet(PersonelKonum personelKonum)
        {
            var client = GetClient();
            var postObject = JsonConvert.SerializeObject(personelKonum, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(_url + "api/apiTest/KonumKaydet/", content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result>(result);
        }
        #endregion PersonelKonum


        #region Gün Hesap
        /// <summary>
        /// Unlike most POST methods here, this returns a typed Result&lt;GunHesap&gt; parsed from
        /// the reply to the posted GunHesapDto.
        /// </summary>
        public async Task<Result<GunHesap>> GunHesapla(GunHesapDto dto)
        {
            var client = GetClient();

            var postObject = JsonConvert.SerializeObject(dto, JsonConvert.DefaultSettings());
            HttpContent content = new StringContent(postObject);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(_url + "api/apiTest/GunHesapla/", content);

            var result = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Result<GunHesap>>(result);
        }
        #endregion Gün Hesap



    }
}
