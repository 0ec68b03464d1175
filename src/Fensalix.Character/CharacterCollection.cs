/*
 * Keeps at most one Character per person index. PopCharacterAsync clones the prefab under this
 * object on the first request and reuses the clone afterwards, and RemoveCharacter destroys and
 * forgets it.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Fensalix.Character
{
    /// <summary>
    /// 会話の舞台のキャラクターを人物の番号ごとに持つコンポーネント。
    /// </summary>
    internal class CharacterCollection : MonoBehaviour, IControllableCharacterCollection
    {
        [SerializeField]
        private GameObject m_CharacterPrefab;

        private readonly Dictionary<int, Character> m_Characters = new Dictionary<int, Character>();

        /// <inheritdoc/>
        public ICharacter GetCharacterFromIndex(int personIndex)
        {
            // An unknown index gives null rather than throwing.
            return this.m_Characters.GetValueOrDefault(personIndex);
        }

        /// <inheritdoc/>
        public UniTask<ICharacter> PopCharacterAsync(ICharacterMaster master)
        {
            // This completes synchronously. A clone is named PersonN, for example Person2, which
            // is the name TalkPlayer prints.
            if (!this.m_Characters.TryGetValue(master.PersonIndex, out var character))
            {
                character = Object.Instantiate(this.m_CharacterPrefab, this.transform).GetComponent<Character>();
                character.gameObject.name = $"Person{master.PersonIndex}";
                this.m_Characters.Add(master.PersonIndex, character);
            }

            return UniTask.FromResult<ICharacter>(character);
        }

        /// <inheritdoc/>
        public void RemoveCharacter(int personIndex)
        {
            // Removing an absent index does nothing.
            if (this.m_Characters.Remove(personIndex, out var character))
            {
                Object.Destroy(character.gameObject);
            }
        }
    }
}
