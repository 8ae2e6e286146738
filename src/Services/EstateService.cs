/*
 * Imports Apimo property records into the local estate store and keeps stored estates in step with
 * them. The create and update methods each read two JSON lookup tables from a Storage folder under
 * the application root. They then map every incoming property field by field onto an Estate,
 * resolving or creating region and city rows by their fr-BE name, and writing pictures, detail
 * values and descriptions through separate repositories. Each property is processed inside its own
 * transaction scope, so one failure rolls back only that property's enlisted writes and is
 * recorded in the result while the loop carries on. Smaller helpers list stored estate ids, delete
 * estates and run two bulk repository updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AutoMapper;
using TELRATEC.Application.Contracts;
using System.Reflection;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TELRATEC.ExternalAPI.APIMO.Models;
using TELRATEC.Application.Models;
using TELRATEC.Core.Contracts;
using TELRATEC.Core.Entities;
using System.Transactions;

namespace TELRATEC.Application.Services
{
    /// <summary>
    /// The service keeps no state besides the injected repositories, all of which are readonly, so
    /// successive calls do not affect each other except through what they write to the store.
    /// </summary>
    public class EstateService: IEstateService
    {
        /// <summary>
        /// Each repository is assigned once in the constructor and never replaced; the mapping
        /// methods reach every table through these fields.
        /// </summary>
        private readonly IEstateRepository estateRepository;
        private readonly IMapper imapper;
        private readonly ISubcategorylanguageRepository subcategorylanguageRepository;
        private readonly IRegionlanguageRepository regionlanguageRepository;
        private readonly IRegionRepository regionRepository;
        private readonly ICityRepository cityRepository;
        private readonly ICitylanguageRepository citylanguageRepository;
        private readonly ISubdetaillanguageRepository subdetaillanguageRepository;
        private readonly ISubdetailvalueRepository subdetailvalueRepository;
        private readonly ISubdetailvaluelanguageRepository subdetailvaluelanguageRepository;
        private readonly IStatelanguageRepository statelanguageRepository;
        private readonly IEstateDescriptionRepository estateDescriptionRepository;
        private readonly IPictureRepository pictureRepository;
        private readonly IDisplayStatusRepository displayStatusRepository;
        private readonly IEstatePictureRepository estatePictureRepository;

        /// <summary>
        /// The constructor only stores its arguments and checks none of them for null, so a missing
        /// dependency surfaces as a NullReferenceException at the first call that uses it.
        /// </summary>
        public EstateService(IEstateRepository estateRepository, IMapper imapper, 
            ISubcategorylanguageRepository subcategorylanguageRepository,
            IRegionlanguageRepository regionlanguageRepository, IRegionRepository regionRepository,
            ICityRepository cityRepository, ICitylanguageRepository citylanguageRepository,
            ISubdetaillanguageRepository subdetaillanguageRepository, ISubdetailvalueRepository subdetailvalueRepository,
            ISubdetailvaluelanguageRepository subdetailvaluelanguageRepository, IStatelanguageRepository statelanguageRepository,
            IEstateDescriptionRepository estateDescriptionRepository, IPictureRepository pictureRepository,
            IDisplayStatusRepository displayStatusRepository, IEstatePictureRepository estatePictureRepository)
        {
            this.estateRepository = estateRepository;
            this.imapper = imapper;
            this.subcategorylanguageRepository = subcategorylanguageRepository;
            this.regionlanguageRepository = regionlanguageRepository;
            this.regionRepository = regionRepository;
            this.cityRepository = cityRepository;
            this.citylanguageRepository = citylanguageRepository;
            this.subdetaillanguageRepository = subdetaillanguageRepository;
            this.subdetailvalueRepository = subdetailvalueRepository;
            this.subdetailvaluelanguageRepository = subdetailvaluelanguageRepository;
            this.statelanguageRepository = statelanguageRepository;
            this.estateDescriptionRepository = estateDescriptionRepository;
            this.pictureRepository = pictureRepository;
            this.displayStatusRepository = displayStatusRepository;
            this.estatePictureRepository = estatePictureRepository;
        }

        /// <summary>
        /// Creates an Estate for each property whose user id appears in representatives. Stored
        /// estates are returned in Data, and failed ones in DataFaild with one error message per
        /// estate id. Properties belonging to other users are skipped silently and appear in
        /// neither list. Data stays null, rather than empty, when nothing succeeds; DataFaild stays
        /// null when nothing fails.
        /// </summary>
        public async Task<OperationResult<IList<Estate>>> MapAndCreateEstatesByApimoProperties(IList<ApimoProperty> apimoProperties, IList<ulong> representatives)
        {
            var estates = new List<Estate>();
            // If GetApplicationRoot finds no match it returns an empty string, and Path.Combine
            // then yields the relative path Storage\Country.json, resolved against the process
            // working directory.
            var applicationRoot = GetApplicationRoot();
            var countryPath = Path.Combine(applicationRoot, "Storage", "Country.json");

            string countryjson = "";
            var resultCountry = new List<CountryVm>();
            // The file is read and deserialized once per call, before the loop, so every property
            // in the batch is matched against the same country list. A missing or malformed file
            // throws here, outside any try, and ends the whole call.
            using (StreamReader sr = new StreamReader(countryPath))
            {
                countryjson = sr.ReadToEnd();
                resultCountry = JsonConvert.DeserializeObject<List<CountryVm>>(countryjson);
            }

            var subtypePath = Path.Combine(applicationRoot, "Storage", "ApimoSubtype.json");

            string subtypejson = "";
            var resultSubtype = new List<SubType_SubCategory>();
            // This list maps each feed subtype to a local SubCategoryId and is searched once per
            // property further down.
            using (StreamReader sr = new StreamReader(subtypePath))
            {
                subtypejson = sr.ReadToEnd();
                resultSubtype = JsonConvert.DeserializeObject<List<SubType_SubCategory>>(subtypejson);
            }

            // Data and DataFaild start out null and are only created on the first success or the
            // first failure.
            var result = new OperationResult<IList<Estate>>();

            foreach (var p in apimoProperties)
            {
                // Each ulong representative is narrowed with Convert.ToUInt32 before it is
                // compared with user.id. A representative above uint.MaxValue throws
                // OverflowException here, outside the try block, which aborts the entire batch.
                if (representatives.Any(x => (System.Convert.ToUInt32(x)) == p.user.id))
                {
                    var transactionOption = new TransactionOptions();
                    // ReadUncommitted means reads inside the scope do not wait on locks held by
                    // other transactions and may see their uncommitted rows.
                    transactionOption.IsolationLevel = IsolationLevel.ReadUncommitted;
                    // Required joins an existing ambient transaction or starts a new one. Enabling
                    // async flow is what lets the ambient transaction follow the many awaits
                    // below. Disposing the scope without Complete rolls back everything that
                    // enlisted in it.
                    using (var scope = new TransactionScope(TransactionScopeOption.Required, transactionOption, TransactionScopeAsyncFlowOption.Enabled))
                    {
                        var estate = new Estate();

                        // CrmClientId and StatusId are fixed at 1 for every imported estate. They
                        // are set before the try, so an entry that ends up in the failed list
                        // still carries them.
                        estate.CrmClientId = 1;
                        estate.StatusId = 1;

                        try
                        {
                            // The feed id is provisional here: if mapping fails it identifies the
                            // property in the error message, and after AddEstate it is replaced by
                            // the id the repository returns.
                            estate.EstateId = System.Convert.ToUInt32(p.id);
                            estate.ReferenceNumber = p.reference;
                            estate.CrmOfficeId = System.Convert.ToUInt32(p.Agency);
                            estate.RepresentativeId = System.Convert.ToUInt32(p.user.id);
                            // Convert.ToUInt32 turns a null parent into 0 rather than throwing,
                            // while a value outside the uint range throws and sends the property
                            // to the failed list.
                            estate.ParentId = System.Convert.ToUInt32(p.parent);
                            estate.PurposeStatusId = System.Convert.ToUInt32(p.category);
                            estate.Name = p.name;
                            // Parking is always written as 0 at this point.
                            estate.Parking = 0;

                            // The display status comes from step and the tag list. For example,
                            // step 1 with tags [1, 5] gives 3, step 1 with tags [5] gives 2, and
                            // step 2 gives 1 whatever the tags are.
                            if (p.step == 1 && !p.tags.Any(x => (x == 1)))
                            {
                                estate.DisplayStatusId = 2;
                            }
                            else if (p.step == 1 && p.tags.Any(x => (x == 1)))
                            {
                                estate.DisplayStatusId = 3;
                            }
                            else
                            {
                                estate.DisplayStatusId = 1;
                            }

                            // Regulations are searched by type: the first entry of type 62
                            // supplies EnergyClass and the first of type 59 supplies EnergyValue.
                            // When a type is absent, the field keeps its default.
                            if (p.regulations.Any(x => x.type == 62))
                            {
                                estate.EnergyClass = p.regulations.FirstOrDefault(x => x.type == 62).value;
                            }

                            if (p.regulations.Any(x => x.type == 59))
                            {
                                estate.EnergyValue = p.regulations.FirstOrDefault(x => x.type == 59).value;
                            }

                            // The subtype has to exist in ApimoSubtype.json. With no match,
                            // FirstOrDefault returns null, reading SubCategoryId throws
                            // NullReferenceException, and the property goes to the failed list.
                            estate.SubCategoryId = resultSubtype.FirstOrDefault(x => x.subTypeRef == p.subtype).SubCategoryId;

                            estate.Address1 = p.address;
                            estate.Address2 = p.address_more;
                            estate.DisplayAddress = p.publish_address;
                            // area and floor are read without null checks, so the feed has to send
                            // both objects for the property to be stored.
                            estate.Area = p.area.value;
                            estate.GroundArea = p.area.total;
                            estate.Rooms = p.rooms;
                            // When price is null, Price, DisplayPrice and SoldPrice all become
                            // null and Currency becomes an empty string.
                            estate.Price = p.price == null ? (double?)null : p.price.value;
                            estate.Currency = p.price != null ? System.Convert.ToString(p.price.currency) : string.Empty;
                            // DisplayPrice is the inverse of the feed's hide flag: hide true gives
                            // false, hide false gives true, and a null hide gives null.
                            estate.DisplayPrice = p.price == null ? (bool?)null : p.price.hide == null ? (bool?)null : !(p.price.hide);
                            estate.SoldPrice = p.price == null ? (double?)null : p.price.sold == null ? (double?)null : System.Convert.ToDouble(p.price.sold);
                            estate.Floor = p.floor.value;
                            estate.Stages = p.floor.levels;

                            // condition is a numeric string that is parsed with Convert.ToInt16
                            // and looked up in fr-BE. A non-numeric value throws FormatException,
                            // and a lookup that returns null throws on StateId; in either case the
                            // property fails.
                            if (!string.IsNullOrEmpty(p.condition))
                            {
                                var statelanguage = await this.statelanguageRepository.GetStatelanguageByStateId(System.Convert.ToInt16(p.condition), "fr-BE");
                                estate.StateId = statelanguage.StateId;
                            }

                            // A null facades value leaves Fronts null; otherwise the value is
                            // converted with Convert.ToInt32.
                            estate.Fronts = p.facades == null ? (int?)null : System.Convert.ToInt32(p.facades);
                            // Country codes follow the same rule as subtypes: a code missing from
                            // Country.json throws on CountryID and the property fails. CountryId
                            // has to be set before the city block, which uses it.
                            estate.CountryId = resultCountry.FirstOrDefault(x => x.Code == p.country).CountryID;

                            // The region is resolved by its fr-BE name only, so two properties
                            // with the same region name share one region row.
                            if (p.region != null)
                            {
                                var regionitem = await this.regionlanguageRepository.GetRegionlanguageByName(p.region.name, "fr-BE");

                                if (regionitem == null)
                                {
                                    // When no fr-BE name matches, a new region is created for the
                                    // estate's office and given its fr-BE name. The name is then
                                    // looked up again so that regionitem comes from the store.
                                    var regionId = await this.regionRepository.AddRegion(estate.CrmOfficeId);
                                    await this.regionlanguageRepository.AddRegionlanguage(new Regionlanguage()
                                    {
                                        LanguageId = "fr-BE",
                                        Name = p.region.name,
                                        RegionId = regionId
                                    });

                                    regionitem = await this.regionlanguageRepository.GetRegionlanguageByName(p.region.name, "fr-BE");
                                }
                                estate.RegionId = regionitem.RegionId;
                            }
                            if (p.city != null)
                            {
                                // The city is found or created the same way as the region, but a
                                // new city is created under the estate's CountryId instead of the
                                // office.
                                var cityitem = await this.citylanguageRepository.GetCitylanguageByName(p.city.name, "fr-BE");
                                if (cityitem == null)
                                {
                                    var cityid = await this.cityRepository.AddCity(estate.CountryId);
                                    await this.citylanguageRepository.AddCitylanguage(new Citylanguage()
                                    {
                                        CityId = cityid,
                                        LanguageId = "fr-BE",
                                        Name = p.city.name
                                    });

                                    cityitem = await this.citylanguageRepository.GetCitylanguageByName(p.city.name, "fr-BE");
                                }
                                // The estate stores the city's name, not an id. The zip code is
                                // copied straight from the feed.
                                estate.City = cityitem.Name;
                                estate.Zip = p.city.zipcode;
                            }

                            // AddEstate returns the stored id, which replaces the provisional feed
                            // id so that every child row below links to the row actually written.
                            var estateId = await this.estateRepository.AddEstate(estate);
                            estate.EstateId = estateId;
                            //Add Pictures

                            if (p.pictures.Count > 0)
                            {
                                // Each feed picture becomes a Picture row owned by the estate's
                                // office, followed by a link row that ties it to the estate. The
                                // feed rank becomes the picture's Order.
                                foreach (var pictitem in p.pictures)
                                {
                                    var picture = new Picture();

                                    picture.CrmOfficeId = estate.CrmOfficeId;
                                    picture.Url = pictitem.url;
                                    picture.Order = pictitem.rank;

                                    var pictureId = await this.pictureRepository.AddPicture(picture);

                                    await this.estatePictureRepository.AddEstatepicture(estate.EstateId, pictureId);
                                }
                            }

                            // Coordinates are stored as text detail values: longitude under
                            // subdetail 99 and latitude under 100. Each is a value row plus one
                            // language row that holds the text, and empty or null strings are
                            // skipped.
                            if (string.IsNullOrEmpty(p.longitude) == false)
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 99);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.longitude, subdetailvalueId);
                            }

                            if (string.IsNullOrEmpty(p.latitude) == false)
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 100);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.latitude, subdetailvalueId);
                            }

                            // The construction year is stored under subdetail 1 and the renovation
                            // year under 36, both converted to strings. construction is read
                            // without a null check.
                            if (p.construction.construction_year != null)
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 1);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(System.Convert.ToString(p.construction.construction_year), subdetailvalueId);
                            }

                            if (p.construction.renovation_year != null)
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 36);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(System.Convert.ToString(p.construction.renovation_year), subdetailvalueId);
                            }

                            if (string.IsNullOrEmpty(p.water.hot_device) == false)
                            {
                                // The detail id depends on the device code itself: a hot_device of
                                // "3" is stored under subdetail 1003, with the text "3" as its
                                // value. A non-numeric code throws and the property fails.
                                var subdetailid = System.Convert.ToUInt32(p.water.hot_device) + 1000;

                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, subdetailid);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.water.hot_device, subdetailvalueId);
                            }

                            //Add comments

                            if (p.comments.Count > 0)
                            {
                                // Only comments with text are kept. The language is trimmed and
                                // lower-cased before mapping, so " FR " becomes fr-BE, and a null
                                // language throws. A non-empty title is stored as a subdetail 107
                                // value in that language, and the comment text becomes an estate
                                // description in the same language.
                                foreach (var comitem in p.comments)
                                {
                                    if (string.IsNullOrEmpty(comitem.comment) == false)
                                    {
                                        var languageCode = GetLanguageId(comitem.language.Trim().ToLower());

                                        if (string.IsNullOrEmpty(comitem.title) == false)
                                        {
                                            var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 107);
                                            await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(comitem.title, subdetailvalueId, languageCode);
                                        }

                                        await this.estateDescriptionRepository.AddEstateDescription(estate.EstateId, comitem.comment, languageCode);
                                    }
                                }
                            }

                            estates.Add(await this.estateRepository.GetEstateById(estate.EstateId));

                            if (result.Data == null)
                            {
                                result.Data = new List<Estate>();
							}
                            // Data receives the estate reloaded from the repository after all
                            // child rows are written, not the object built above.
                            result.Data.Add(await this.estateRepository.GetEstateById(estate.EstateId));
                            // Complete is the last statement in the try, so any exception above
                            // leaves the scope uncompleted and its enlisted writes are rolled back
                            // when the using block disposes it.
                            scope.Complete();
						
                        }
                        catch (Exception ex)
                        {
                            // The failed entry is the partly mapped object. Its EstateId, and
                            // therefore the key of the error message, is the feed id unless
                            // AddEstate had already replaced it.
                            if (result.DataFaild == null)
                            {
                                result.DataFaild = new List<Estate>();
							}
                            result.DataFaild.Add(estate);
                            result.AddErrorMessage((int)estate.EstateId, ex.Message);

                            
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rewrites each stored estate from its feed property. Unlike the create method, it applies
        /// no representative filter. Pictures, titles and descriptions are replaced wholesale,
        /// while coordinate, year and hot-water detail values are updated in place or inserted.
        /// Outcomes are reported in Data and DataFaild the same way as on creation.
        /// </summary>
        public async Task<OperationResult<IList<Estate>>> MapAndUpdateEstatesByApimoProperties(IList<ApimoProperty> apimoProperties)
        {
            var estates = new List<Estate>();
            var result = new OperationResult<IList<Estate>>();
            var applicationRoot = GetApplicationRoot();

            // Both lookup files are read once per call, before the loop, as in the create method;
            // a missing file ends the call before any property is touched.
            var subtypePath = Path.Combine(applicationRoot, "Storage", "ApimoSubtype.json");

            string subtypejson = "";
            var resultSubtype = new List<SubType_SubCategory>();
            using (StreamReader sr = new StreamReader(subtypePath))
            {
                subtypejson = sr.ReadToEnd();
                resultSubtype = JsonConvert.DeserializeObject<List<SubType_SubCategory>>(subtypejson);
            }


            var countryPath = Path.Combine(applicationRoot, "Storage", "Country.json");

            string countryjson = "";
            var resultCountry = new List<CountryVm>();
            using (StreamReader sr = new StreamReader(countryPath))
            {
                countryjson = sr.ReadToEnd();
                resultCountry = JsonConvert.DeserializeObject<List<CountryVm>>(countryjson);
            }


            foreach (var p in apimoProperties)
            {
                // The current estate is loaded before the transaction scope opens, so this read is
                // not part of the property's transaction. Its Subdetailvalues collection is what
                // later decides between updating and inserting each detail value.
                var estate = await this.estateRepository.GetEstateById(System.Convert.ToUInt32(p.id));

                var transactionOption = new TransactionOptions();
                transactionOption.IsolationLevel = IsolationLevel.ReadUncommitted;
                using (var scope = new TransactionScope(TransactionScopeOption.Required, transactionOption, TransactionScopeAsyncFlowOption.Enabled))
                {

                    try
                    {
                        // The same field mapping as on creation is applied to the loaded entity.
                        // EstateId is set again from the feed id that was used to load it.
                        estate.EstateId = System.Convert.ToUInt32(p.id);
                        estate.ReferenceNumber = p.reference;
                        estate.CrmOfficeId = System.Convert.ToUInt32(p.Agency);
                        estate.RepresentativeId = System.Convert.ToUInt32(p.user.id);
                        estate.ParentId = System.Convert.ToUInt32(p.parent);
                        estate.PurposeStatusId = System.Convert.ToUInt32(p.category);
                        estate.Name = p.name;
                        estate.Parking = 0;


                        if (p.step == 1 && p.tags.Any(x => (x == 1)) == false)
                        {
                            estate.DisplayStatusId = 2;
                        }
                        else if (p.step == 1 && p.tags.Any(x => (x == 1)))
                        {
                            estate.DisplayStatusId = 3;
                        }
                        else
                        {
                            estate.DisplayStatusId = 1;
                        }


                        if (p.regulations.Any(x => x.type == 62))
                        {
                            estate.EnergyClass = p.regulations.FirstOrDefault(x => x.type == 62).value;
                        }

                        if (p.regulations.Any(x => x.type == 59))
                        {
                            estate.EnergyValue = p.regulations.FirstOrDefault(x => x.type == 59).value;
                        }

                        estate.SubCategoryId = resultSubtype.FirstOrDefault(x => x.subTypeRef == p.subtype).SubCategoryId;

                        estate.Address1 = p.address;
                        estate.Address2 = p.address_more;
                        estate.DisplayAddress = p.publish_address;
                        estate.Area = p.area.value;
                        estate.GroundArea = p.area.total;
                        estate.Rooms = p.rooms;
                        estate.Price = p.price == null ? (double?)null : p.price.value;
                        estate.Currency = p.price != null ? System.Convert.ToString(p.price.currency) : string.Empty;
                        estate.DisplayPrice = p.price == null ? (bool?)null : p.price.hide == null ? (bool?)null : !(p.price.hide);
                        estate.SoldPrice = p.price == null ? (double?)null : p.price.sold == null ? (double?)null : System.Convert.ToDouble(p.price.sold);
                        estate.Floor = p.floor.value;
                        estate.Stages = p.floor.levels;

                        if (!string.IsNullOrEmpty(p.condition))
                        {
                            var statelanguage = await this.statelanguageRepository.GetStatelanguageByStateId(System.Convert.ToInt16(p.condition), "fr-BE");
                            estate.StateId = statelanguage.StateId;
                        }

                        estate.Fronts = p.facades == null ? (int?)null : System.Convert.ToInt32(p.facades);
                        estate.CountryId = resultCountry.FirstOrDefault(x => x.Code == p.country).CountryID;

                        // Here region and city need a non-empty name as well as a non-null object.
                        // When the region is absent, RegionId keeps its stored value, whereas an
                        // absent city clears City and Zip to empty strings.
                        if (p.region != null && string.IsNullOrEmpty(p.region.name) == false)
                        {
                            var regionitem = await this.regionlanguageRepository.GetRegionlanguageByName(p.region.name, "fr-BE");

                            if (regionitem == null)
                            {
                                var regionId = await this.regionRepository.AddRegion(estate.CrmOfficeId);
                                await this.regionlanguageRepository.AddRegionlanguage(new Regionlanguage()
                                {
                                    LanguageId = "fr-BE",
                                    Name = p.region.name,
                                    RegionId = regionId
                                });

                                regionitem = await this.regionlanguageRepository.GetRegionlanguageByName(p.region.name, "fr-BE");
                            }
                            estate.RegionId = regionitem.RegionId;
                        }
                        if (p.city != null && string.IsNullOrEmpty(p.city.name) == false)
                        {
                            var cityitem = await this.citylanguageRepository.GetCitylanguageByName(p.city.name, "fr-BE");
                            if (cityitem == null)
                            {
                                var cityid = await this.cityRepository.AddCity(estate.CountryId);
                                await this.citylanguageRepository.AddCitylanguage(new Citylanguage()
                                {
                                    CityId = cityid,
                                    LanguageId = "fr-BE",
                                    Name = p.city.name
                                });

                                cityitem = await this.citylanguageRepository.GetCitylanguageByName(p.city.name, "fr-BE");
                            }
                            estate.City = cityitem.Name;
                            estate.Zip = p.city.zipcode;
                        }
                        else
                        {
							estate.City = string.Empty;
							estate.Zip = string.Empty;
						}

                        // The scalar fields are written before the child rows are replaced below.
                        await this.estateRepository.UpdateEstate(estate);

                        //Update Pictures
                        var estatepictures = await this.estatePictureRepository.FindAllAsync(x => x.EstateId == estate.EstateId);

                        // Pictures are replaced, not merged: every link row for the estate is
                        // deleted together with its Picture row, and then the feed's pictures are
                        // inserted as on creation. The picture id is copied into picId before the
                        // link is deleted.
                        if (estatepictures.Count > 0)
                        {
                            foreach (var pictitem in estatepictures)
                            {
                                var picId = pictitem.PictureId;
                                await this.estatePictureRepository.DeleteEstatepicture(pictitem.Id);
                                await this.pictureRepository.DeletePicture(picId);
                            }
                        }

                        if (p.pictures.Count > 0)
                        {
                            foreach (var pictitem in p.pictures)
                            {
                                var picture = new Picture();

                                picture.CrmOfficeId = estate.CrmOfficeId;
                                picture.Url = pictitem.url;
                                picture.Order = pictitem.rank;

                                var pictureId = await this.pictureRepository.AddPicture(picture);

                                await this.estatePictureRepository.AddEstatepicture(estate.EstateId, pictureId);
                            }
                        }

                        //Update subdetail values


                        if (string.IsNullOrEmpty(p.longitude) == false)
                        {
                            // Coordinate, year and hot-water values are updated in place when
                            // possible. The value row with the matching SubDetailId is taken from
                            // the loaded estate; if it exists, only its first language row's
                            // TextValue is overwritten, and otherwise a new value row and language
                            // row are added. An empty feed value leaves the stored value unchanged
                            // rather than removing it.
                            var subdetailvalue = estate.Subdetailvalues.FirstOrDefault(x => x.SubDetailId == 99);

                            if (subdetailvalue != null)
                            {
                                // This requires the existing value row to have at least one
                                // language row. With none, setting TextValue throws and the
                                // property fails.
                                var subdetail = subdetailvalue.Subdetailvaluelanguages.FirstOrDefault();
                                subdetail.TextValue = p.longitude;
                                await this.subdetailvaluelanguageRepository.UpdateAsync(subdetail, subdetail.Id);
                            }
                            else
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 99);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.longitude, subdetailvalueId);
                            }
                        }

                        if (string.IsNullOrEmpty(p.latitude) == false)
                        {
                            var subdetailvalue = estate.Subdetailvalues.FirstOrDefault(x => x.SubDetailId == 100);

                            if (subdetailvalue != null)
                            {
                                var subdetail = subdetailvalue.Subdetailvaluelanguages.FirstOrDefault();
                                subdetail.TextValue = p.latitude;
                                await this.subdetailvaluelanguageRepository.UpdateAsync(subdetail, subdetail.Id);
                            }
                            else
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 100);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.latitude, subdetailvalueId);
                            }

                        }

                        if (p.construction.construction_year != null)
                        {
                            var subdetailvalue = estate.Subdetailvalues.FirstOrDefault(x => x.SubDetailId == 1);

                            if (subdetailvalue != null)
                            {
                                var subdetail = subdetailvalue.Subdetailvaluelanguages.FirstOrDefault();
                                subdetail.TextValue = p.construction.construction_year == null?null: p.construction.construction_year.Value.ToString();
                                await this.subdetailvaluelanguageRepository.UpdateAsync(subdetail, subdetail.Id);
                            }
                            else
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 1);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.construction.construction_year == null ? null : p.construction.construction_year.Value.ToString(), subdetailvalueId);
                            }
                        }

                        if (p.construction.renovation_year != null)
                        {
                            var subdetailvalue = estate.Subdetailvalues.FirstOrDefault(x => x.SubDetailId == 36);

                            if (subdetailvalue != null)
                            {
                                var subdetail = subdetailvalue.Subdetailvaluelanguages.FirstOrDefault();
                                subdetail.TextValue = p.construction.renovation_year == null ? null : p.construction.renovation_year.Value.ToString();
                                await this.subdetailvaluelanguageRepository.UpdateAsync(subdetail, subdetail.Id);
                            }
                            else
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 36);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.construction.renovation_year == null ? null : p.construction.renovation_year.Value.ToString(), subdetailvalueId);
                            }
                        }

                        if (string.IsNullOrEmpty(p.water.hot_device) == false)
                        {
                            // Because the id is derived from the code, a device changing from "3"
                            // to "4" finds no 1004 row, so a new one is added while the 1003 row
                            // stays.
                            uint subdetailid = System.Convert.ToUInt32(p.water.hot_device) + 1000;
                            var subdetailvalue = estate.Subdetailvalues.FirstOrDefault(x => x.SubDetailId == subdetailid);


                            if (subdetailvalue != null)
                            {
                                var subdetail = subdetailvalue.Subdetailvaluelanguages.FirstOrDefault();
                                subdetail.TextValue = p.water.hot_device;
                                await this.subdetailvaluelanguageRepository.UpdateAsync(subdetail, subdetail.Id);
                            }
                            else
                            {
                                var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, subdetailid);
                                await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(p.water.hot_device, subdetailvalueId);
                            }
                        }

                        // Every title value (subdetail 107) for the estate is removed before the
                        // comments are applied again, so titles end up exactly matching the feed's
                        // current ones.
                        var subdetailvalues = await this.subdetailvalueRepository.FindAllAsync(x => x.SubDetailId == 107 && x.EstateId == estate.EstateId);

                        if (subdetailvalues != null)
                        {
                            foreach (var item in subdetailvalues)
                            {
                                // Language rows are deleted before their parent value row. ToList
                                // copies the collection so that deletions do not change the
                                // sequence being iterated.
                                foreach (var subdetailvaluelanguage in item.Subdetailvaluelanguages.ToList())
                                {
                                    await this.subdetailvaluelanguageRepository.DeleteAsync(subdetailvaluelanguage);
                                }

                                await this.subdetailvalueRepository.DeleteAsync(item.SubDetailValueId);
                            }
                        }

                        // All descriptions are deleted too, so an estate whose feed now has no
                        // comments ends up with no descriptions.
                        var estatedescription = await this.estateDescriptionRepository.FindAllAsync(x => x.EstateId == estate.EstateId);
                        if (estatedescription.Count > 0)
                        {
                            foreach (var estatedesc in estatedescription)
                            {
                                await this.estateDescriptionRepository.DeleteEstateDescription(estatedesc.EstateLanguageId);
                            }
                        }

                        // Titles and descriptions are re-added exactly as in the create method,
                        // with the same language mapping and empty-comment skip.
                        if (p.comments.Count > 0)
                        {
                            foreach (var comitem in p.comments)
                            {
                                if (string.IsNullOrEmpty(comitem.comment) == false)
                                {
                                    var languageCode = GetLanguageId(comitem.language.Trim().ToLower());

                                    if (string.IsNullOrEmpty(comitem.title) == false)
                                    {
                                        var subdetailvalueId = await this.subdetailvalueRepository.AddSubdetailvalue(estate.EstateId, 107);
                                        await this.subdetailvaluelanguageRepository.AddSubdetailvaluelanguage(comitem.title, subdetailvalueId, languageCode);
                                    }

                                    await this.estateDescriptionRepository.AddEstateDescription(estate.EstateId, comitem.comment, languageCode);
                                }
                            }
                        }

                        estates.Add(await this.estateRepository.GetEstateById(estate.EstateId));

                        if (result.Data == null)
                        {
                            result.Data = new List<Estate>();
                        }

                        result.Data.Add(await this.estateRepository.GetEstateById(estate.EstateId));
                        // As on creation, reaching Complete is the only way this property's writes
                        // inside the scope are kept.
                        scope.Complete();

                    }
                    catch (Exception e)
                    {
                        // The failed entry is the loaded entity with whatever fields were already
                        // overwritten, keyed by its EstateId.
                        if (result.DataFaild == null)
                        {
                            result.DataFaild = new List<Estate>();
                        }
                        result.DataFaild.Add(estate);
                        result.AddErrorMessage((int)estate.EstateId, e.Message);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Projects the id of every estate returned by GetAllEstates into a new list.
        /// </summary>
        public async Task<IList<ulong>> GetExistEstatesIds()
        {
            return (await this.estateRepository.GetAllEstates()).Select(x => x.EstateId).ToList();
        }

        /// <summary>
        /// Same as GetExistEstatesIds, but limited to the estates that GetAllEstatesByOfficeId
        /// returns for the given office.
        /// </summary>
        public async Task<IList<ulong>> GetExistEstatesByOfficeIds(ulong crmOfficeId)
        {
            return (await this.estateRepository.GetAllEstatesByOfficeId(crmOfficeId)).Select(x => x.EstateId).ToList();
        }

        /// <summary>
        /// Finds the folder that holds the bin directory. For example, an assembly directory of the
        /// form file:\C:\app\bin\Debug yields C:\app. When nothing matches, an empty string is
        /// returned.
        /// </summary>
        private static string GetApplicationRoot()
        {
            var exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            // The pattern matches a drive letter and colon up to, but not including, the first run
            // of backslashes followed by bin. The lookbehind rejects a match that starts at the e
            // of file:, so the match begins at the real drive letter; the lazy quantifier stops at
            // the first bin.
            Regex appPathMatcher = new Regex(@"(?<!fil)[A-Za-z]:\\+[\S\s]*?(?=\\+bin)");
            var path = appPathMatcher.Match(exePath).Value;

            return path;
        }

        /// <summary>
        /// Runs the two bulk updates in sequence, display status first and parking second. An
        /// exception in the first means the second never runs.
        /// </summary>
        public async Task UpdateDisplayStatusAndPariking()
        {
            await this.estateRepository.UpdateDisplayStatusIdForEstates();
            await this.estateRepository.UpdateParkingForEstates();
        }

        /// <summary>
        /// Deletes the given estates one at a time, awaiting each call. There is no transaction
        /// around the loop, so an exception stops it and leaves the earlier deletions in place. An
        /// empty list does nothing.
        /// </summary>
        public async Task DeleteProperties(List<ulong> estateids)
        {
            foreach (var estateid in estateids)
            {
                await this.estateRepository.DeleteEstate(estateid);
            }
        }

        /// <summary>
        /// Maps a two-letter language code to the culture name used for stored text. The input must
        /// already be trimmed and lower-cased, as the callers do, because "FR" would not match.
        /// </summary>
        private string GetLanguageId(string lang = null)
        {
            switch (lang)
            {
                case "nl":
                    return "nl-NL";
                case "fr":
                    return "fr-BE";
                case "el":
                    return "el-GR";
                case "en":
                    return "en-GB";
                case "ru":
                    return "ru-RU";
                case "de":
                    return "de-DE";
            }

            // Null and any unlisted code, such as es, fall back to fr-BE, the same language used
            // for region, city and state names.
            return "fr-BE";
        }


    }


}
