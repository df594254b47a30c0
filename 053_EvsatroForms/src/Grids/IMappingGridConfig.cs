namespace Evsatro.Forms.Grids
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using _3S.ElreVia.DeviceObject;

    /// <summary>
    /// Grid de configuração de mappings do TargetData.
    /// </summary>
    public interface IMappingGridConfig
    {
        /// <summary>
        /// Evento disparado quando um botão Add for clicado.
        /// </summary>
        event EventHandler<MappingGridEventArgs> AddButtonClick;
        
        /// <summary>
        /// Evento disparado quando um botão Remove for clicado.
        /// </summary>
        event EventHandler<MappingGridEventArgs> RemoveButtonClick;
        
        /// <summary>
        /// Evento disparado quando um botão Edit for clicado.
        /// </summary>
        event EventHandler<MappingGridEventArgs> EditButtonClick;
        
        /// <summary>
        /// Evento disparado quando qualquer botão de comando da grid for clicado.
        /// </summary>
        event EventHandler<MappingGridEventArgs> CommandButtonsClick;

        /// <summary>
        /// Evento disparado quando a row selecionada mudar.
        /// </summary>
        event EventHandler<MappingGridEventArgs> SelectedIndexChanged;
        
        /// <summary>
        /// Informa se os botões dever reagir independente se a linha estiver
        /// preenchida ou não.
        /// </summary>
        bool AlwaysAllowAdd { get; set; }

        /// <summary>
        /// Mesma finalidade da propriedade anterior mas não limitado somente
        /// ao número de linhas da grid.
        /// </summary>
        int AlwaysAllowAddMaximum { get; set; }
        
        /// <summary>
        /// Retorna a row selecionada da grid de mapeamento.
        /// </summary>
        int SelectedIndex { get; }

        /// <summary>
        /// Retorna o número de linhas preenchidas da grid de mapeamento.
        /// Preenchida significa ter algum valor, algum text não vazio de qualquer
        /// coluna obrigatória da row (coluna fixa).
        /// </summary>
        int NumFilledRows { get; }
        
        /// <summary>
        /// Obtêm ou seta o handle do projeto.
        /// </summary>
        int ProjectHandle { get; set; }

        /// <summary>
        /// Obtêm ou seta o elemento relacionado a adapter.
        /// </summary>        
        Guid ParentObjectId { get; set; }

        /// <summary>
        /// Adiciona uma coluna na grid de mapeamento.
        /// </summary>
        /// <param name="column"> Parâmetros para a criação de uma coluna na grid. </param>
        void AddColumn(ParameterColumn column);

        /// <summary>
        /// Carrega os headres de cada coluna baseado nos parâmetros da
        /// coleção de colunas.
        /// </summary>
        /// <param name="connector"> Connector do targetData. </param>
        void LoadHeaderNames(IConnector connector);

        /// <summary>
        /// Inicia os valores dos campos do mapeamento selecionado.
        /// </summary>
        /// <param name="connector"> Connector do targetData. </param>
        void SetupMappingRow(IConnector connector);

        /// <summary>
        /// Inicia as colunas da row e seus valores conforme a collection
        /// de parâmetros.
        /// </summary>
        /// <param name="numMappings"> Número de linhas iniciais. </param>
        void InitRows(int numMappings);

        /// <summary>
        /// Ativa os botões ADD, REMOVE e EDIT da grid de mapeamento.
        /// </summary>
        void UpdateStateButtons();
    }
    
    /// <summary>
    /// Comandos da grid de mapeamento.
    /// </summary>
    public enum MappingCommand
    {
        /// <summary>Comando para a adição de uma row.</summary>
        Add = 0,
        
        /// <summary>Comando para a remoção de uma row.</summary>
        Remove = 1,

        /// <summary>Comando para a edição de uma row.</summary>
        Edit = 2,

        /// <summary>Comando para a seleção de uma row.</summary>
        Selected = 3
    }
}
