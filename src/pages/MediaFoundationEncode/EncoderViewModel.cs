/*
 * Holds an encoder's display name, identifying Guid and file extension.
 */
using System;

namespace DazzleUI2.Demo.pages.MediaFoundationEncode
{
    class EncoderViewModel : ViewModel.ViewModelBase
    {
        public string Name { get; set; }

        public Guid Guid { get; set; }

        public string Extension { get; set; }
    }

}
