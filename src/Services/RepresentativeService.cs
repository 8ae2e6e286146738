/*
 * Implements the representative operations by delegating storage to the repository and conversion
 * to AutoMapper. Mapping external users runs the ApimoUser profile first. It then attaches a
 * Picture to each representative whose user has a non-empty picture URL, copying that
 * representative's office id onto the picture. The other methods pass straight through to the
 * repository, and the id list is projected from the full set of representatives.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELRATEC.Application.Contracts;
using TELRATEC.Application.Models;
using TELRATEC.Core.Entities;
using TELRATEC.Core.Contracts;
using System;
using TELRATEC.ExternalAPI.APIMO.Models;

namespace TELRATEC.Application.Services
{
    public class RepresentativeService : IRepresentativeService
    {
        private readonly IRepresentativeRepository representativeRepository;
        private readonly IMapper imapper;

        public RepresentativeService(IRepresentativeRepository representativeRepository, IMapper imapper)
        {
            this.representativeRepository = representativeRepository;
            this.imapper = imapper;

        }
        public async Task<IList<Representative>> MapRepresentativesFromApimoUsers(List<ApimoUser> apimoUsers)
        {
            var representatives = imapper.Map<IList<Representative>>(apimoUsers);

            // Users without a picture get no Picture from this step, since the profile ignores
            // that member.
            var usersWithImage = apimoUsers.Where(x => !String.IsNullOrEmpty(x.picture)).ToList();

            foreach (var user in usersWithImage)
            {
                // The stored ulong id is cast to long before it is compared with the user's id. A
                // user with id 42 therefore finds the representative mapped from it, because the
                // profile copied id into RepresentativeId. If ids repeat, only the first match
                // receives the picture.
                var representative = representatives.FirstOrDefault(x => (long)x.RepresentativeId == user.id);
                representative.Picture = new Picture { Url = user.picture , CrmOfficeId = representative.CrmOfficeId};
            }

            return representatives;
        }

        public async Task<IList<Representative>> GetRepresentatives()
        {
            return await representativeRepository.GetAllRepresentatives();
        }

        public async Task<IList<ulong>> GetRepresentativesIds()
        {
            return (await representativeRepository.GetAllRepresentatives()).Select(x => x.RepresentativeId).ToList();
        }

        public async Task<IList<Representative>> GetRepresentativesByOfficeIds(ulong id)
        {
            return await representativeRepository.FindAllAsync(x => x.CrmOffice.CrmOfficeId == id);
        }

        public async Task<Representative> GetRepresentativeById(int Id)
        {
            return await representativeRepository.GetRepresentativeById(Id);
        }

        public async Task<ulong> AddRepresentative(Representative inputMdl)
        {

            return await representativeRepository.AddRepresentative(inputMdl);

        }

        public async Task UpdateRepresentative(Representative inputMdl)
        {
            // Passes the entity's own RepresentativeId as the key argument.
            await representativeRepository.UpdateAsync(inputMdl , inputMdl.RepresentativeId);

        }

        public async Task DeleteRepresentative(int Id)
        {
            await representativeRepository.DeleteRepresentative(Id);
        }
    }
}
